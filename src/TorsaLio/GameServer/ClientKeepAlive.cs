/*
 * Periodically posts a keep-alive command to the game server over HTTP. SetKeepAlive stores the
 * interval, StartKeepAlive starts one repeating coroutine if that interval is positive or stops
 * everything if not, and StopKeepAlive zeroes the interval so the loop exits. Each cycle waits the
 * current interval and then sends, unless the game proxy is waiting on another request, in which
 * case it tries again after ten seconds.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TorsaLio.GameServer
{
    public class ClientKeepAlive : MonoBehaviour
    {
        private GameServerForHttp.Request _request = new GameServerForHttp.Request();
        /// <summary>
        /// Set while the loop coroutine exists, so StartKeepAlive never starts a second loop.
        /// </summary>
        private bool _is_start;
        /// <summary>
        /// The current wait, which differs from the configured interval while backing off; zero
        /// ends the loop after its next wait.
        /// </summary>
        private float _keep_alive_repeating_second;
        /// <summary>
        /// The configured interval from SetKeepAlive; StartKeepAlive copies it into the current
        /// wait.
        /// </summary>
        private float _origin_keep_alive_repeating_second;

        void Start()
        {
            _is_start = false;
            _keep_alive_repeating_second = 0.0f;
        }

        public void SetKeepAlive(float keep_alive_repeating_second)
        {
            _origin_keep_alive_repeating_second = keep_alive_repeating_second;
        }

        public void StartKeepAlive()
        {
            // Calling this while the loop is running resets the wait to the configured value
            // without starting another loop.
            if (_origin_keep_alive_repeating_second > 0.0f)
            {
                _keep_alive_repeating_second = _origin_keep_alive_repeating_second;

                if (!_is_start)
                {
                    _is_start = true;
                    StartCoroutine(SendKeepAlive());
                }
            }
            else
            {
                _keep_alive_repeating_second = _origin_keep_alive_repeating_second;
                _is_start = false;
                // Stops every coroutine on this component, including any keep-alive request still
                // in progress.
                StopAllCoroutines();
            }
        }

        public void StopKeepAlive()
        {
            _keep_alive_repeating_second = 0.0f;
            _is_start = false;
            StopAllCoroutines();
        }

        IEnumerator SendKeepAlive()
        {
            while (true)
            {
                yield return new WaitForSeconds(_keep_alive_repeating_second);

                // A zero wait here means StopKeepAlive or a non-positive setting has ended the
                // loop.
                if (_keep_alive_repeating_second > 0.0f)
                {
                    if (Hub.game_proxy.IsWaiting() == false)
                    {
                        _keep_alive_repeating_second = _origin_keep_alive_repeating_second;
                        WWWSendKeepAlive();
                    }
                    else
                    {
                        // Backs off to 10 seconds while the proxy is busy; the next send restores
                        // the configured interval.
                        _keep_alive_repeating_second = 10.0f;
                    }
                }
                else
                {
                    break;
                }
            }

            _is_start = false;
        }

        void WWWSendKeepAlive()
        {
            // Each send runs in its own coroutine, so the loop keeps its timing while a request is
            // outstanding.
            StartCoroutine(WWWSendKeepAliveEx());
        }

        IEnumerator WWWSendKeepAliveEx()
        {
            _request.session_key = Hub.user._session_key;
            _request.cmd = "KeepAlive";

            // Shares GameServerForHttp's command sequence counter, so a keep-alive takes the next
            // number in the same sequence.
            GameServerForHttp._cmd_seq += 1;
            _request.cmd_seq = GameServerForHttp._cmd_seq;

            _request.server_id = Hub.instance.SelectServer.id;
            _request.account_id = Hub.user._account_id;

            if (Hub.user != null)
                _request.user_id = Hub.user._user_id;
            else
                _request.user_id = 0;


            if (Hub.user != null && Hub.user._selected_hero != null)
                _request.hero_id = Hub.user._selected_hero._hero_id;
            else
                _request.hero_id = 0;

            if ( Utill.IsSetServerTime )
            {
                System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
                System.TimeSpan timeSpan = Utill.NowServerTime() - epochStart;
                // Seconds since the Unix epoch by server time, minus _gmt hours times 3600; for
                // example, _gmt 9 subtracts 32400 seconds.
                _request.send_time = (long)timeSpan.TotalSeconds - (Utill._gmt * 60 * 60);
            }
            else
            {
                _request.send_time = 0;
            }

            _request.cmd_data = null;

            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add("Content-Type", "text/html");

            string request = JsonFx.Json.JsonWriter.Serialize(_request);
            // The response is not inspected; the WWW object is disposed once the request
            // completes.
            using (WWW www = new WWW(NetSocketSetting.game_url, Encoding.UTF8.GetBytes(request), header))
            {
                yield return www;
            }
        }
    }
}
