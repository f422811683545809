/*
 * Plays one clip through the AudioSource on the same GameObject and fades its volume in and out
 * frame by frame. Update calls UpdateFadeVolume, which asks GetVolume for the level: GetVolume
 * advances the fade clocks by frame time and scales the max volume by each fade fraction. When a
 * fade-out reaches zero or a non-looping clip has ended, SoundStop passes this GameObject to the
 * SoundManager's ReturnSound and resets fade state. SetSoundManager must be called before anything
 * can stop, because SoundStop uses that reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio
{
    public class SoundObject : MonoBehaviour
    {
        private string _clip_name = "";
        private AudioSource _audio_source = null;

        private bool _is_pause = false;

        private float _max_volume = 1.0f;

        /// <summary>
        /// Fade clocks: total is the fade length and start is elapsed time; -1 means no fade, and a
        /// fade counts as running only while both are zero or more.
        /// </summary>
        private float _fadeout_total_time = -1.0f;
        private float _fadeout_start_time = -1.0f;
        private float _fadein_total_time = -1.0f;
        private float _fadein_start_time = -1.0f;

        private SoundManager _sound_manager;

        public AudioSource audio_source
        {
            get { return _audio_source; }
        }

        public string clip_name
        {
            get { return _clip_name; }
            set { _clip_name = value; }
        }

        public bool is_fadingout
        {
            get { return (_fadeout_total_time >= 0.0f && _fadeout_start_time >= 0.0f) ? true : false; }
        }

        public bool is_fadingin
        {
            get { return (_fadein_total_time >= 0.0f && _fadein_start_time >= 0.0f) ? true : false; }
        }

        private void Awake()
        {
            Init();
            InitFadeVariable();
        }

        private void Start()
        {
        }

        private void Update()
        {
            UpdateFadeVolume();
        }

        private void Init()
        {
            _audio_source = GetComponent<AudioSource>();
        }

        private void OnDestroy()
        {
        }

        private void UpdateFadeVolume()
        {
            // While paused the clocks do not advance, and the stop check is skipped; a paused
            // source reports isPlaying false and would otherwise be stopped.
            if (_is_pause)
                return;

            bool finished_fadeout = false;
            float fade_volume = GetVolume(out finished_fadeout);

            if (finished_fadeout == true)
            {
                SoundStop();
            }

            if (_audio_source.loop == false && _audio_source.isPlaying == false)
            {
                SoundStop();
            }

            if (fade_volume != _audio_source.volume)
            {
                _audio_source.volume = fade_volume;
            }
        }

        public void SetSoundManager(SoundManager sound_manager)
        {
            _sound_manager = sound_manager;
        }

        public void SetAudioClip(AudioClip audio_clip)
        {
            _audio_source.clip = audio_clip;
        }

        public void SoundVolume(int category, float vonume)
        {
            float value = 1.0f;
            if (category == Define.kSoundCategoryBgm)
            {
                value = Hub.instance.SoundBgmLevel;
            }
            // BGM is scaled by the global BGM level and capped at it, e.g. volume 0.8 at level 0.5
            // gives 0.4, while volume 3 clamps to 0.5. Other categories clamp to 0..1.
            // InitFadeVariable resets this to 1, so SoundStop undoes it.
            _max_volume = Mathf.Clamp(vonume * value, 0.0f, 1.0f * value);
            _audio_source.volume = _max_volume;
        }

        public void SoundPlay(bool loop = false)
        {
            _audio_source.loop = loop;
            _audio_source.Play();
        }

        public void Sound_BGM_Stop()
        {
            SoundStop();
        }

        public void SoundStop()
        {
            _sound_manager.ReturnSound(gameObject);
            InitFadeVariable();
            _audio_source.Stop();
            _audio_source.clip = null;
        }

        public void SoundFadeIn(float fadein_length)
        {
            // Starting at zero keeps the clip from sounding at full volume before the first fade
            // frame.
            _audio_source.volume = 0.0f;
            FadeIn(fadein_length);
        }

        public void SoundFadeOut(float fadeout_length)
        {
            FadeOut(fadeout_length);
        }

        public void SoundPause(bool pause)
        {
            _is_pause = pause;
            if (_is_pause)
                _audio_source.Pause();
            else
                _audio_source.Play();
        }

        private void InitFadeInVariable()
        {
            _fadein_total_time = -1.0f;
            _fadein_start_time = -1.0f;
        }

        private void InitFadeOutVariable()
        {
            _fadeout_total_time = -1.0f;
            _fadeout_start_time = -1.0f;
        }

        public void InitFadeVariable()
        {
            _max_volume = 1.0f;
            InitFadeInVariable();
            InitFadeOutVariable();
        }

        public void FadeOut(float fadeout_length)
        {
            _fadeout_total_time = fadeout_length;
            _fadeout_start_time = 0.0f;

            if (is_fadingin == true)
            {
                // Starts the fade-out at the level the fade-in had reached, so the volume does not
                // jump: fade-in at 0.3 with length 2 gives a start of 1.4, and 1 - 1.4/2 = 0.3.
                _fadeout_start_time = (1.0f - GetFadeInValue()) * _fadeout_total_time;
                InitFadeInVariable();
            }
        }

        public void FadeIn(float fadein_length)
        {
            _fadein_total_time = fadein_length;
            _fadein_start_time = 0.0f;

            if (is_fadingout == true)
            {
                // Mirror of FadeOut: a fade-out at 0.6 with a fade-in length of 1 gives a start of
                // 0.6, so the fade-in resumes at 0.6.
                _fadein_start_time = GetFadeOutValue() * _fadein_total_time;
                InitFadeOutVariable();
            }
        }

        public float GetVolume(out bool finished_fadeout)
        {
            float volume = _max_volume;
            finished_fadeout = false;

            if (is_fadingout == true)
            {
                // The clock advances before the fraction is read, so the level already moves on
                // the first frame.
                _fadeout_start_time += Time.deltaTime;

                volume *= GetFadeOutValue();
                // This exact zero is reached once the elapsed time clamps to the full length; with
                // a max volume of 0 it ends the fade at once.
                if (volume == 0)
                {
                    finished_fadeout = true;
                    InitFadeOutVariable();
                }
            }

            if (is_fadingin == true)
            {
                _fadein_start_time += Time.deltaTime;

                volume *= GetFadeInValue();
                // Ends the fade-in when its fraction clamps to 1 and the volume equals the max.
                if (volume == _max_volume)
                {
                    InitFadeInVariable();
                }
            }

            return volume;
        }

        private float GetFadeOutValue()
        {
            return 1.0f - GetFadeValue(_fadeout_start_time, _fadeout_total_time);
        }

        private float GetFadeInValue()
        {
            return GetFadeValue(_fadein_start_time, _fadein_total_time);
        }

        private float GetFadeValue(float t, float dt)
        {
            // A zero or negative length acts as a step: 0 before any time passes and 1 after.
            // Because GetVolume adds frame time first, FadeOut(0) finishes on the next frame that
            // has elapsed time.
            if (dt <= 0.0f) return (t > 0.0f ? 1.0f : 0.0f);
            return Mathf.Clamp(t / dt, 0.0f, 1.0f);
        }
    }
}
