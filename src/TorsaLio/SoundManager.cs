/*
 * Plays audio clips through a pool of reusable game objects, each carrying a SoundObject and an
 * AudioSource, grouped under one parent object per sound category. InitSoundManager must run
 * before any play, stop, load or volume call, because it builds the clip caches, the pool, the
 * category parents and the starting volumes read from the game options. A play request takes an
 * idle pooled object, moves it under its category parent, loads and caches the clip on first use,
 * and applies the category volume. The SoundObject hands itself back through ReturnSound when it
 * stops. Per-name reference counts limit how many copies of one non-UI clip can play at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Name looked up in the scene by the instance getter, and given to the object it creates
        /// when none is found.
        /// </summary>
        private const string kHierarchyPath = "SoundManager";
        private const string kSoundPool = "SoundPool";
        private const string kSoundObject = "SoundObject";
        /// <summary>
        /// Number of pooled objects made up front; GetSound adds more when the idle list runs out,
        /// so this is a starting size rather than a ceiling.
        /// </summary>
        private const int kMaxSoundObject = 20;
        /// <summary>
        /// Highest reference count a clip name may reach before PlaySound refuses another copy;
        /// UI-category requests skip this check.
        /// </summary>
        private const int kFXMaxSoundPlayCount = 3;

        /// <summary>
        /// Idle pooled objects; GetSound takes from the front and ReturnSound appends at the back.
        /// </summary>
        private List<GameObject> _sound_object_list = null;
        /// <summary>
        /// One name-to-clip cache per category, indexed by category number; keys are names exactly
        /// as passed in, with any file extension kept.
        /// </summary>
        private Dictionary<string, AudioClip>[] _audio_clip_list = null;
        /// <summary>
        /// Per clip name, how many pooled objects are currently playing it; keyed by name only, so
        /// the same name played in two categories shares one count.
        /// </summary>
        private Dictionary<string, int> _sound_reference_counting = null;

        private GameObject _sound_pool_object = null;
        /// <summary>
        /// Inactive template that every pooled copy is instantiated from.
        /// </summary>
        private GameObject _sound_object = null;
        /// <summary>
        /// One parent object per category; playing objects are children of their category's parent,
        /// which is how the stop, pause and volume calls find them.
        /// </summary>
        private GameObject[] _used_sound_object = null;

        /// <summary>
        /// Current volume per category, set at init from the options and later changed by
        /// ControlVolume.
        /// </summary>
        private float[] _sound_volume = null;

        private bool _pause_all = false;
        private bool _pause_gameplay = false;

        /// <summary>
        /// Name of the BGM last started; PlayBGM uses it to skip a non-crossfade restart of the
        /// same track, and StopBGM clears it.
        /// </summary>
        private string _current_bgm_name = null;

        private static SoundManager _instance = null;

        public static SoundManager instance
        {
            get
            {
                // Lazily creates the singleton: it reuses an object with the hierarchy name if one
                // is found, otherwise creates one, and adds a new SoundManager component either
                // way. It does not call InitSoundManager.
                if (_instance == null)
                {
                    GameObject object_ = GameObject.Find(kHierarchyPath);
                    if (object_ == null)
                        object_ = new GameObject(kHierarchyPath);

                    _instance = object_.AddComponent<SoundManager>();
                }

                return _instance;
            }
        }

        private void Awake()
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
        }

        /// <summary>
        /// Every other method reads the arrays built here. Each category gets an empty clip cache
        /// and an empty parent object named by its index, such as "0" or "1". A category starts at
        /// its option volume when that category's switch is on, otherwise at 0; FX and UI both
        /// follow the FX switch and sfx volume, and any category matching none of the branches
        /// starts at 0.
        /// </summary>
        public void InitSoundManager()
        {
            _audio_clip_list = new Dictionary<string, AudioClip>[Define.kSoundCategoryCount];
            for (int i = 0; i < Define.kSoundCategoryCount; ++i)
            {
                _audio_clip_list[i] = new Dictionary<string, AudioClip>();
            }

            _sound_reference_counting = new Dictionary<string, int>();

            _sound_object_list = new List<GameObject>();

            _sound_pool_object = new GameObject(kSoundPool);
            _sound_object = new GameObject(kSoundObject);

            _sound_pool_object.transform.SetParent(this.gameObject.transform);
            _sound_object.transform.SetParent(this.gameObject.transform);

            _used_sound_object = new GameObject[Define.kSoundCategoryCount];
            _sound_volume = new float[Define.kSoundCategoryCount];

            for (int i = 0; i < Define.kSoundCategoryCount; ++i)
            {
                _used_sound_object[i] = new GameObject(i.ToString());
                _used_sound_object[i].transform.SetParent(this.gameObject.transform);

                if (i == Define.kSoundCategoryBgm)
                {
                    if (GameOptionManager.instance._option_data._sound_bgm_on)
                    {
                        _sound_volume[i] = GameOptionManager.instance.GetBgm();
                    }
                    else
                    {
                        _sound_volume[i] = 0.0f;
                    }
                }
                else if (i == Define.kSoundCategoryFX || i == Define.kSoundCategoryUI)
                {
                    if (GameOptionManager.instance._option_data._sound_fx_on)
                    {
                        _sound_volume[i] = GameOptionManager.instance.GetSfx();
                    }
                    else
                    {
                        _sound_volume[i] = 0.0f;
                    }
                }
                else if (i == Define.kSoundCategoryVoice)
                {
                    if (GameOptionManager.instance._option_data._sound_voice_on)
                    {
                        _sound_volume[i] = GameOptionManager.instance.GetSfx();
                    }
                    else
                    {
                        _sound_volume[i] = 0.0f;
                    }
                }
                else
                {
                    _sound_volume[i] = 0.0f;
                }
            }

            _pause_all = false;
            _pause_gameplay = false;

            // Runs last because the pool copies are parented under _sound_pool_object, which must
            // already exist.
            CreateSoundObject();
        }

        /// <summary>
        /// Relies on InitSoundManager having run. Destroying the pool, template and category
        /// parents also removes every pooled and playing object beneath them.
        /// </summary>
        public void OnDestroy()
        {
            for (int i = 0; i < Define.kSoundCategoryCount; ++i)
            {
                _audio_clip_list[i].Clear();
                _audio_clip_list[i] = null;
            }

            _audio_clip_list = null;
            _sound_reference_counting = null;

            _sound_object_list.Clear();
            _sound_object_list = null;

            Destroy(_sound_pool_object);
            _sound_pool_object = null;

            Destroy(_sound_object);
            _sound_object = null;

            for (int i = 0; i < Define.kSoundCategoryCount; ++i)
            {
                Destroy(_used_sound_object[i]);
                _used_sound_object[i] = null;
            }

            _used_sound_object = null;
            _sound_volume = null;
        }

        /// <summary>
        /// Gives the template a SoundObject and an AudioSource that does not play on awake, then
        /// fills the pool with kMaxSoundObject copies.
        /// </summary>
        private void CreateSoundObject()
        {
            SoundObject copy_script = _sound_object.AddComponent<SoundObject>();
            AudioSource copy_source = _sound_object.AddComponent<AudioSource>();
            copy_source.playOnAwake = false;
            // Deactivating the template first makes every Instantiate copy start inactive, so
            // nothing plays or updates until GetSound activates it.
            _sound_object.SetActive(false);

            for (int i = 0; i < kMaxSoundObject; ++i)
            {
                AddSoundObject();
            }
        }

        /// <summary>
        /// Clones the template, restores its name (Instantiate appends "(Clone)"), gives the copy a
        /// back reference used by ReturnSound, and parks it under the pool parent.
        /// </summary>
        private void AddSoundObject()
        {
            GameObject obj = GameObject.Instantiate(_sound_object) as GameObject;
            obj.name = _sound_object.name;
            obj.GetComponent<SoundObject>().SetSoundManager(this);
            obj.transform.SetParent(_sound_pool_object.transform);
            _sound_object_list.Add(obj);
        }

        /// <summary>
        /// Does nothing when the name is already cached, empty or "none". The ".wav" and ".mp3"
        /// extensions are stripped only for the load path, while the cache key keeps the original
        /// name: "hit.wav" loads path "hit" but is cached as "hit.wav". BGM loads through
        /// ResourceManager and other categories from that category's asset bundle. A failed load
        /// caches nothing, so the next request tries again.
        /// </summary>
        public void LoadAudioClip(int category, string name)
        {
            if (_audio_clip_list[category].ContainsKey(name) == false)
            {
                string path = name;
                path = path.Replace(".wav", "");
                path = path.Replace(".mp3", "");

                if (string.IsNullOrEmpty(name) == true || name == "none")
                {
                    return;
                }

                AudioClip clip = null;
                if (category == Define.kSoundCategoryBgm)
                {
                    clip = ResourceManager.Load(ResourcePath.SoundPath(category, path), false) as AudioClip;
                }
                else
                {
                    clip = AssetBundleManager.Load(AssetBundlePath.GetSoundPath(category), path, false) as AudioClip;
                }

                if (clip != null)
                {
                    _audio_clip_list[category].Add(name, clip);
                }
            }
        }

        /// <summary>
        /// Goes through GetAudioClip, so a name not yet cached is loaded first and then removed.
        /// </summary>
        public void FreeAudioClip(int category, string name)
        {
            AudioClip clip = GetAudioClip(category, name);
            if (clip != null)
                _audio_clip_list[category].Remove(name);
        }

        /// <summary>
        /// Empties one category's entire cache; StopBGM uses this for BGM after stopping the
        /// tracks.
        /// </summary>
        public void FreeAudioClip(int category)
        {
            _audio_clip_list[category].Clear();
        }

        /// <summary>
        /// Drops one cached clip, and unlike FreeAudioClip does not load a missing name first.
        /// </summary>
        public void FreeEventAudioClip(int category, string name)
        {
            AudioClip clip = null;
            Dictionary<string, AudioClip> temp_dictionary = _audio_clip_list[category];
            if (temp_dictionary.ContainsKey(name))
            {
                temp_dictionary.TryGetValue(name, out clip);
                _audio_clip_list[category].Remove(name);
                clip = null;
            }
        }

        /// <summary>
        /// Returns the cached clip and loads it on a miss; the result is null when the name is
        /// empty, "none" or fails to load.
        /// </summary>
        private AudioClip GetAudioClip(int category, string name)
        {
            AudioClip clip = null;
            Dictionary<string, AudioClip> temp_dictionary = _audio_clip_list[category];

            if (temp_dictionary.ContainsKey(name) == false)
            {
                LoadAudioClip(category, name);
            }

            temp_dictionary.TryGetValue(name, out clip);

            return clip;
        }

        /// <summary>
        /// Takes the front idle object and grows the pool by one when the list is empty, so it does
        /// not run out of objects. Activation also triggers the copy's first Awake, which is where
        /// SoundObject fetches its AudioSource.
        /// </summary>
        private SoundObject GetSound(int category)
        {
            if (_sound_object_list.Count == 0)
            {
                AddSoundObject();
            }

            GameObject obj = _sound_object_list[0];
            _sound_object_list.RemoveAt(0);
            obj.transform.SetParent(_used_sound_object[category].transform);
            obj.SetActive(true);

            return obj.GetComponent<SoundObject>();
        }

        /// <summary>
        /// Called from SoundObject.SoundStop. It lowers the clip's count without going below zero,
        /// clears the name, then deactivates the object and appends it to the idle list.
        /// </summary>
        public void ReturnSound(GameObject obj)
        {
            SoundObject script = obj.GetComponent<SoundObject>();

            if (_sound_reference_counting.ContainsKey(script.clip_name) == true
                && _sound_reference_counting[script.clip_name] > 0)
            {
                _sound_reference_counting[script.clip_name]--;
            }

            script.clip_name = "";

            obj.SetActive(false);
            obj.transform.SetParent(_sound_pool_object.transform);
            _sound_object_list.Add(obj);
        }

        /// <summary>
        /// Shorthand for playing in the FX category.
        /// </summary>
        public void PlaySound(string name)
        {
            PlaySound(Define.kSoundCategoryFX, name);
        }

        /// <summary>
        /// The count goes up before the sound starts, and each later ReturnSound of a copy brings
        /// it back down. With the cap of 3, a fourth FX request for a name while three copies are
        /// still playing returns without sound. UI requests always pass the check and still raise
        /// the count.
        /// </summary>
        public void PlaySound(int category, string name)
        {
            if (!_sound_reference_counting.ContainsKey(name))
            {
                _sound_reference_counting.Add(name, 0);
            }
            if (category != Define.kSoundCategoryUI &&
                _sound_reference_counting[name] >= kFXMaxSoundPlayCount)
            {
                return;
            }
            _sound_reference_counting[name]++;
            SoundObject sound = GetSound(category);
            AudioClip clip = GetAudioClip(category, name);
            sound.SetAudioClip(clip);
            sound.clip_name = name;
            sound.SoundVolume(category, _sound_volume[category]);
            sound.SoundPlay(false);
        }

        /// <summary>
        /// With crossfade, the current BGM object begins a 2-second fade-out while the new one
        /// fades in beside it. Without crossfade, a request for the track already playing is
        /// ignored, and any other request stops the old BGM first.
        /// </summary>
        public void PlayBGM(string name, bool loop = true, bool crossfade = false)
        {
            float fade_time = 2.0f;
            if (crossfade == true)
            {
                Transform trans = _used_sound_object[Define.kSoundCategoryBgm].transform;
                // More than one BGM child means an earlier crossfade is still running, so the
                // request is dropped.
                if (trans.childCount > 1)
                    return;

                if (trans.childCount > 0)
                {
                    trans.GetChild(0).GetComponent<SoundObject>().SoundFadeOut(fade_time);
                }
            }
            else
            {
                if (_current_bgm_name != null && _current_bgm_name.Equals(name))
                {
                    return;
                }
                else
                {
                    // StopBGM also empties the BGM clip cache, so GetAudioClip below loads the new
                    // clip fresh.
                    StopBGM();
                }
            }


            SoundObject sound = GetSound(0);
            AudioClip clip = GetAudioClip(Define.kSoundCategoryBgm, name);
            sound.SoundVolume(Define.kSoundCategoryBgm, _sound_volume[Define.kSoundCategoryBgm]);
            sound.SetAudioClip(clip);

            if (crossfade == true)
            {
                sound.SoundFadeIn(fade_time);
            }
            sound.SoundPlay(loop);
            // Recorded after play starts, so the same-name check in the next non-crossfade call
            // sees this track.
            _current_bgm_name = name;

        }

        /// <summary>
        /// Each stopped object returns itself to the pool. The array is taken before the loop, so
        /// objects leaving the parent during iteration do not disturb it. BGM is left to StopBGM.
        /// </summary>
        public void StopSound(int category)
        {
            if (category != Define.kSoundCategoryBgm)
            {
                SoundObject[] sounds = _used_sound_object[category].GetComponentsInChildren<SoundObject>();
                foreach (SoundObject sound in sounds)
                {
                    sound.SoundStop();
                }
            }
        }

        /// <summary>
        /// The track name is cleared before the init check, so a later PlayBGM of the same name is
        /// not skipped. A fade_time of zero stops each BGM object at once; any other value starts a
        /// fade-out, and the object stops itself when it reaches silence. The BGM clip cache is
        /// emptied in both cases.
        /// </summary>
        public void StopBGM(float fade_time = 0.0f)
        {
            _current_bgm_name = null;

            if (_used_sound_object == null)
                return;
            SoundObject[] sounds = _used_sound_object[Define.kSoundCategoryBgm].GetComponentsInChildren<SoundObject>();
            for (int i = 0; i < sounds.Length; ++i)
            {
                if (fade_time == 0.0f)
                {
                    sounds[i].Sound_BGM_Stop();
                }
                else
                {
                    sounds[i].SoundFadeOut(1.0f);
                }
            }

            FreeAudioClip(Define.kSoundCategoryBgm);
        }

        /// <summary>
        /// StopSound skips BGM, so the StopBGM call is what covers it.
        /// </summary>
        public void AllStopSound()
        {
            for (int i = 0; i < Define.kSoundCategoryCount; ++i)
            {
                StopSound(i);
            }

            StopBGM();
        }

        /// <summary>
        /// Covers every category, BGM included.
        /// </summary>
        public void AllSoundPause(bool pause)
        {
            for (int i = 0; i < Define.kSoundCategoryCount; ++i)
            {
                VolumePause(i, pause);
            }
        }

        /// <summary>
        /// Only currently active children are returned by GetComponentsInChildren, so this affects
        /// what is playing now.
        /// </summary>
        public void VolumePause(int category, bool pause)
        {
            SoundObject[] sounds = _used_sound_object[category].GetComponentsInChildren<SoundObject>();
            foreach (SoundObject sound in sounds)
            {
                sound.SoundPause(pause);
            }
        }

        /// <summary>
        /// The base level of 1 or 0 is scaled by the option volume inside ControlVolume.
        /// </summary>
        public void ControlVolumeBGM(bool is_on)
        {
            ControlVolume(0, is_on ? 1.0f : 0.0f);
        }

        public void ControlVolumeFX(bool is_on)
        {
            ControlVolume(1, is_on ? 1.0f : 0.0f);
            ControlVolume(3, is_on ? 1.0f : 0.0f);
        }

        public void ControlVolumeVoice(bool is_on)
        {
            ControlVolume(2, is_on ? 1.0f : 0.0f);
        }

        /// <summary>
        /// Returns early before init. The given level is multiplied by the option BGM volume for
        /// BGM, or by the sfx volume for every other category, then stored and pushed to each
        /// playing object in that category. For example, a level of 0.5 with an option BGM volume
        /// of 0.8 stores 0.4.
        /// </summary>
        public void ControlVolume(int category, float volume)
        {
            if (_used_sound_object == null || _used_sound_object[category] == null)
                return;

            SoundObject[] sounds = _used_sound_object[category].GetComponentsInChildren<SoundObject>();
            if (category == Define.kSoundCategoryBgm)
            {
                volume *= GameOptionManager.instance.GetBgm();
            }
            else
            {
                volume *= GameOptionManager.instance.GetSfx();
            }

            // The push happens only when Utill.FloatEqual, with a tolerance of float.Epsilon,
            // reports the new volume as different from the stored one.
            if (Utill.FloatEqual(volume, _sound_volume[category], float.Epsilon) == false)
            {
                _sound_volume[category] = volume;
                for (int i = 0; i < sounds.Length; ++i)
                    sounds[i].SoundVolume(category, _sound_volume[category]);
            }
        }

        /// <summary>
        /// Category volume after option scaling; it is 0 when the category's switch was off at init
        /// and has not been changed since.
        /// </summary>
        public float GetVolume(int category)
        {
            return _sound_volume[category];
        }
    }
}
