/*
 * Shows a raid dialog with caller-chosen OK and cancel labels, callbacks and an optional
 * countdown. Two openers share the setup: OpenSuperPeer shows only the cancel button and registers
 * EscapeClose with EscapeManager, while OpenPeer shows both buttons and registers OnCancel. A
 * positive timer dims the background and Update counts it down, rewriting the whole-second display
 * and destroying the popup at zero without calling either callback. EscapeClose leads to RunClose,
 * which returns the game to the town scene before destroying. OnDestroy pops the escape entry
 * unless EscapeClose has already cleared the flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class RaidPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_raid";

        [SerializeField]
        private Image _backImage;
        [SerializeField]
        private Text _main_text;
        [SerializeField]
        private Text _desc_text;
        [SerializeField]
        private GameObject _time_object;
        [SerializeField]
        private Text _time_text;
        [SerializeField]
        private Text _ok_text;
        [SerializeField]
        private Text _cancle_text;
        [SerializeField]
        private GameObject _ok_object;
        [SerializeField]
        private GameObject _cancle_object;
        private Action _click_ok;
        private Action _click_cancel;
        /// <summary>
        /// Seconds left on the countdown; 0 means none. It also gates OnCancel, which ignores
        /// clicks while this is above 8.5.
        /// </summary>
        private float _timer;

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }

        
        /// <summary>
        /// Returns the component so the caller can later call SetTextField, ClosedButton or
        /// OnClosed on it.
        /// </summary>
        public static RaidPopup OpenSuperPeer(string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, float timer = 0.0f)
        {
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            GameObject popup = null;
            if (prefab)
            {
                popup = prefab;
                popup.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
            }

            RaidPopup component = popup.GetComponent<RaidPopup>();
            Hub.game_world.OnRuntimeLoadedInScene(component.gameObject);

            // The time object is switched on whether or not a timer is given; the activation
            // inside the timer branch repeats it.
            component._time_object.SetActive(true);

            component._ok_object.SetActive(false);
            component._cancle_object.SetActive(true);
            component._ok_text.text = ok_text;
            component._cancle_text.text = cancle_text;
            component._timer = timer;
            // The (int) cast truncates, so a timer of 10.7 first shows "10".
            if (component._timer > 0)
            {
                // Keeps the image's RGB and only sets its alpha to 0.7.
                component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.7f);
                component._time_object.SetActive(true);
                component._time_text.text = ((int)timer).ToString();
            }

            component._click_ok = click_ok;
            component._click_cancel = click_cancle;

            component._is_escape_close_apply = true;
            component._escape_manager = EscapeManager.instance;
            // In this variant escape leads to EscapeClose, which navigates to town, unlike
            // OpenPeer.
            component._escape_manager.Push(component.EscapeClose);

            return component;
        }

        public static RaidPopup OpenPeer(string ok_text, string cancle_text, Action click_ok = null, Action click_cancle = null, float timer = 0.0f)
        {
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            GameObject popup = null;
            if (prefab)
            {
                popup = prefab;
                popup.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
            }

            RaidPopup component = popup.GetComponent<RaidPopup>();
            Hub.game_world.OnRuntimeLoadedInScene(component.gameObject);

            component._time_object.SetActive(true);

            component._ok_object.SetActive(true);
            component._cancle_object.SetActive(true);
            component._ok_text.text = ok_text;
            component._cancle_text.text = cancle_text;
            component._timer = timer;
            if (component._timer > 0)
            {
                component._backImage.color = new Color(component._backImage.color.r, component._backImage.color.g, component._backImage.color.b, 0.7f);
                component._time_object.SetActive(true);
                component._time_text.text = ((int)timer).ToString();
            }

            component._click_ok = click_ok;
            component._click_cancel = click_cancle;

            component._is_escape_close_apply = true;
            component._escape_manager = EscapeManager.instance;
            // Escape here runs OnCancel, which is subject to the 8.5 second guard and then the
            // cancel callback, with no scene change.
            component._escape_manager.Push(component.OnCancel);

            return component;
        }

        /// <summary>
        /// Overwrites the countdown text, but while _timer is above 0 Update rewrites it on the
        /// next frame.
        /// </summary>
        public void SetTextField(string str)
        {
            _time_text.text = str;
        }

        private void RunClose()
        {   
            // The scene is reactivated before its TownScene is looked up and refreshed, and before
            // the header switches to town.
            Hub.scene_mgr.current_scene.gameObject.SetActive(true);
            var townScene = Hub.scene_mgr.current_scene.GetComponent<TownScene>();
            if (townScene != null)
            {
                townScene.NewCheck();
            }

            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kTown, null);
            UnityEngine.Object.Destroy(gameObject);
        }

        private void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        private void OnDestroy()
        {
            // Skipped after EscapeClose, which clears the flag before destroying.
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }

        /// <summary>
        /// Plain destroy: no callback and no scene navigation.
        /// </summary>
        public void OnClosed()
        {
            UnityEngine.Object.Destroy(gameObject);            
        }

        /// <summary>
        /// Hides both buttons but leaves the popup open until the timer expires or another close
        /// path runs.
        /// </summary>
        public void ClosedButton()
        {
            _ok_object.SetActive(false);
            _cancle_object.SetActive(false);
        }

        public void OnOk()
        {
            if (_click_ok != null)
            {
                _click_ok();
            }

            UnityEngine.Object.Destroy(gameObject);            
        }

        public void OnCancel()
        {   
            // With a 10 second timer, cancel is ignored for about the first 1.5 seconds; with no
            // timer (0) it always proceeds.
            if(_timer > 8.5f){
                return;
            }
           
            if (_click_cancel != null)
            {
                _click_cancel();
            }

            UnityEngine.Object.Destroy(gameObject); 
        }

        void Update()
        {
            if (_timer > 0)
            {
                _timer -= Time.deltaTime;
                if(_timer <= 0)
                {
                    // Clamped so the text below shows "0"; Unity destroys the object after the
                    // current frame, so this frame still completes.
                    _timer = 0;
                    UnityEngine.Object.Destroy(gameObject);            
                }

                // Redrawn every frame, truncated to whole seconds.
                _time_text.text = ((int)_timer).ToString();
            }
        }
    }
}
