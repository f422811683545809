/*
 * Open loads the HUD prefab and shows the names of up to two entities. Update refreshes the health
 * bar of each present entity every frame. Only after GameStart resets and starts the clock does
 * Update also count elapsed play time into a minutes:seconds timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 아레나 HUD: 두 영웅의 체력과 경기 시간 (3vs3 은 개체 없이 시간만)
    public class Arena1vs1Hud : MonoBehaviour
    {
        private const string kBundlePath = "05_ingame_hud";
        private const string kResourcePath = "arena_hud";

        [SerializeField] private Slider[] _hp_slider = new Slider[2];
        [SerializeField] private Text[] _name_text = new Text[2];
        [SerializeField] private Text _timer_text;

        /// <summary>
        /// Index 0 is the player's entity and index 1 the enemy, matching the slider and name
        /// arrays.
        /// </summary>
        private BaseEntity[] _entities = new BaseEntity[2];
        private float _play_time;
        private bool _is_playing;

        public static Arena1vs1Hud Open(BaseEntity my_entity = null, BaseEntity enemy_entity = null)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            Arena1vs1Hud hud = obj.GetComponent<Arena1vs1Hud>();
            hud._entities[0] = my_entity;
            hud._entities[1] = enemy_entity;
            for (int i = 0; i < hud._entities.Length; ++i)
            {
                // A missing entity or name field leaves that name text unchanged.
                if (hud._entities[i] != null && hud._name_text[i] != null)
                    hud._name_text[i].text = hud._entities[i].nick_name;
            }
            hud._play_time = 0.0f;
            hud._is_playing = false;
            return hud;
        }

        public void GameStart()
        {
            _play_time = 0.0f;
            _is_playing = true;
        }

        void Update()
        {
            for (int i = 0; i < _entities.Length; ++i)
            {
                // The health bars update even before GameStart is called.
                if (_entities[i] != null && _hp_slider[i] != null)
                    _hp_slider[i].value = _entities[i].hp / _entities[i].final_stat.GetMaxHp();
            }

            if (!_is_playing)
                return;

            _play_time += Time.deltaTime;
            if (_timer_text != null)
                _timer_text.text = string.Format("{0:00}:{1:00}", (int)_play_time / 60, (int)_play_time % 60);
        }
    }
}
