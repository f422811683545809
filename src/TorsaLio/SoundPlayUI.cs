/*
 * Each time the object is enabled, it plays an optional UI sound after an optional delay. If
 * configured, it also briefly ducks the BGM: the BGM level fades from 1 down to a set level, then
 * after a set time fades back up to 1. Each path is gated by its option switch. Coroutines drive
 * the fades by calling SoundManager.ControlVolume once per frame, and destroying the object puts
 * the BGM back to full level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TorsaLio
{
    public class SoundPlayUI : MonoBehaviour
    {
        [Header("UI Sound")]
        [SerializeField]
        private AudioClip _sound = null;
        [SerializeField]
        private float _delay = 0.0f;

        [Header("BGM Off Sound")]
        [SerializeField]
        private bool _bgm_off_use = false;
        [Range(0, 1)]
        [SerializeField]
        private float _bgm_off_volume = 0.0f;
        [SerializeField]
        private float _bgm_off_delay = 0.0f;
        [SerializeField]
        private float _bgm_fade_off_time = 0.2f;
        [SerializeField]
        private float _bgm_off_time = 0.1f;
        [SerializeField]
        private float _bgm_fade_on_time = 0.2f;

        /// <summary>
        /// Last base level sent to ControlVolume by either fade.
        /// </summary>
        private float _bgm_volume = 1.0f;

        private void OnEnable()
        {
            if(GameOptionManager.instance._option_data._sound_fx_on == true)
            {
                if (_delay == 0.0f)
                {
                    PlaySound();
                }
                else
                {
                    // Invoke looks up the method by its string name, so renaming PlaySound does
                    // not update this call.
                    Invoke("PlaySound", _delay);
                }
            }

            if (_bgm_off_use == true)
            {
                if (GameOptionManager.instance._option_data._sound_bgm_on == true)
                {
                    if (_bgm_off_delay == 0)
                    {
                        PlayBGMOff();
                    }
                    else
                    {
                        Invoke("PlayBGMOff", _bgm_off_delay);
                    }
                }
            }
        }

        /// <summary>
        /// This runs on every destroy, even when no duck happened; ControlVolume skips the push
        /// when the level has not changed.
        /// </summary>
        private void OnDestroy()
        {
            if (GameOptionManager.instance._option_data._sound_bgm_on == true)
            {
                SoundManager.instance.ControlVolume(Define.kSoundCategoryBgm, 1.0f);
            }
        }

        private void PlaySound()
        {
            if (_sound != null)
            {
                SoundManager.instance.PlaySound(Define.kSoundCategoryUI, _sound.name);
            }
        }

        /// <summary>
        /// The fade-on is timed from the start of the fade-off, not its end. With the defaults, the
        /// fade-off runs for 0.2 seconds and the fade-on starts at 0.1 seconds, so both coroutines
        /// are running at the same time.
        /// </summary>
        private void PlayBGMOff()
        {
            BGMFadeOff();
            Invoke("BGMFadeOn", _bgm_off_time);
        }

        private void BGMFadeOff()
        {
            StartCoroutine(CoroutineBGMFadeOff(_bgm_fade_off_time));
        }

        /// <summary>
        /// Lerps linearly from 1 to the off level by elapsed/fade_time, and once the time is
        /// reached sets the exact off level and ends. For example, a fade_time of 0.2 with an off
        /// level of 0 gives 0.5 at 0.1 seconds. ControlVolume multiplies the level by the option
        /// BGM volume.
        /// </summary>
        private IEnumerator CoroutineBGMFadeOff(float fade_time)
        {
            float time = 0.0f;

            while (true)
            {
                yield return new WaitForEndOfFrame();

                time += Time.deltaTime;
                if (time >= fade_time)
                {
                    _bgm_volume = _bgm_off_volume;
                    SoundManager.instance.ControlVolume(Define.kSoundCategoryBgm, _bgm_volume);
                    break;
                }

                float angle = time / fade_time;
                _bgm_volume = Mathf.Lerp(1.0f, _bgm_off_volume, angle);
                SoundManager.instance.ControlVolume(Define.kSoundCategoryBgm, _bgm_volume);
            }
        }

        private void BGMFadeOn()
        {
            StartCoroutine(CoroutineBGMFadeOn(_bgm_fade_on_time));
        }

        /// <summary>
        /// Mirror of the fade-off, running from the off level back up to 1.
        /// </summary>
        private IEnumerator CoroutineBGMFadeOn(float fade_time)
        {
            float time = 0.0f;

            while (true)
            {
                yield return new WaitForEndOfFrame();

                time += Time.deltaTime;
                if (time >= fade_time)
                {
                    _bgm_volume = 1.0f;
                    SoundManager.instance.ControlVolume(Define.kSoundCategoryBgm, _bgm_volume);
                    break;
                }

                float angle = time / fade_time;
                _bgm_volume = Mathf.Lerp(_bgm_off_volume, 1.0f, angle);
                SoundManager.instance.ControlVolume(Define.kSoundCategoryBgm, _bgm_volume);
            }
        }
    }
}
