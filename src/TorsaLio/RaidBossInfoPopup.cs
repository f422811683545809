/*
 * Shows a stage boss with recommended attack and defense and compares them with the selected
 * hero's four attack and defense stats. It also marks which debuff and immunity rows apply, for
 * either an arcade stage or a raid stage. The two Create overloads load the same prefab, register
 * it with the game world straight away and call the matching Setting overload. The two Setting
 * methods apply the same rules to their own data type. Close goes through EscapeManager while
 * _is_escape_close_apply is set and otherwise destroys the popup directly.
 */
namespace TorsaLio
{
    using UnityEngine;
    using UnityEngine.UI;

    public class RaidBossInfoPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_raidboss_info";

        [SerializeField]
        private Text _boss_name_text;

        [SerializeField]
        private GameObject _detail_root; // 상세 분석
        [SerializeField]
        private Text _detail_recommend_attack_value;
        [SerializeField]
        private Text _detail_recommend_defense_value;
        [SerializeField]
        private Text _detail_hero_p_attack_value;
        [SerializeField]
        private Text _detail_hero_m_attack_value;
        [SerializeField]
        private Text _detail_hero_p_defense_value;
        [SerializeField]
        private Text _detail_hero_m_defense_value;

        [SerializeField]
        private GameObject _debuff_title_root;
        [SerializeField]
        private GameObject[] _debuff_root;
        [SerializeField]
        private Text[] _debuff_name_text;
        [SerializeField]
        private Text[] _debuff_info_text;

        [SerializeField]
        private GameObject _immune_title_root;
        [SerializeField]
        private GameObject[] _immune_root;
        [SerializeField]
        private Text[] _immune_name_text;
        [SerializeField]
        private Text[] _immune_info_text;

        private bool _is_escape_close_apply { get; set; }
        private EscapeManager _escape_manager { get; set; }

        /// <summary>
        /// Registers the object with OnRuntimeLoadedInScene here, before Setting, rather than in
        /// Start.
        /// </summary>
        public static RaidBossInfoPopup Create(ExcelSheetData.stage_arcadeData stage_arcade_info)
        {
            var object_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            object_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var popup_script = object_prefab.GetComponent<RaidBossInfoPopup>();
            Hub.game_world.OnRuntimeLoadedInScene(popup_script.gameObject);

            popup_script.Setting(stage_arcade_info);

            return popup_script;
        }

        private void Setting(ExcelSheetData.stage_arcadeData stage_arcade_info)
        {
            // The boss is the last entry of MonsterID; an empty array would throw here.
            var monster_data = Hub.data_mgr.GetMonsterData(stage_arcade_info.MonsterID[stage_arcade_info.MonsterID.Length - 1]);
            _boss_name_text.text = monster_data.Name;

            // The recommendation scales with stage level, and attack is twice defense. E.g.
            // StageLV 50 gives base 550, so attack 1100 and defense 550.
            float recommend_base_value = stage_arcade_info.StageLV * 11f;
            var recommend_attack_value = recommend_base_value * 2;
            var recommend_defense_value = recommend_base_value;
            var hero_battle_power = Hub.user._selected_hero.GetBattlePower();
            var hero_p_attack_value = Hub.user._selected_hero.GetStatValue(StatType.kAttack);
            var hero_m_attack_value = Hub.user._selected_hero.GetStatValue(StatType.kSpell);
            var hero_p_defense_value = Hub.user._selected_hero.GetStatValue(StatType.kAttackDefense);
            var hero_m_defense_value = Hub.user._selected_hero.GetStatValue(StatType.kSpellDefense);

            // n0 rounds to a whole number and adds group separators, e.g. 1100 shows as 1,100
            // under an English culture.
            _detail_recommend_attack_value.text = $"{recommend_attack_value:n0}";
            _detail_recommend_defense_value.text = $"{recommend_defense_value:n0}";
            // Physical and magic attack are both compared with the attack recommendation, passing
            // -1100 as the third argument; the two defenses are compared with the defense
            // recommendation, passing -550.
            _detail_hero_p_attack_value.text = Utill.GetRecommendedHeroPowerText(recommend_attack_value, hero_p_attack_value, -1100.0f);
            _detail_hero_m_attack_value.text = Utill.GetRecommendedHeroPowerText(recommend_attack_value, hero_m_attack_value, -1100.0f);
            _detail_hero_p_defense_value.text = Utill.GetRecommendedHeroPowerText(recommend_defense_value, hero_p_defense_value, -550.0f);
            _detail_hero_m_defense_value.text = Utill.GetRecommendedHeroPowerText(recommend_defense_value, hero_m_defense_value, -550.0f);

            int debuff_count = 0;
            // Loops over the UI row count, so Debuff needs at least _debuff_root.Length entries; a
            // row is shown only when its value is above 0.
            for (int i = 0; i < _debuff_root.Length; ++i)
            {
                if (stage_arcade_info.Debuff[i] > 0)
                {
                    ++debuff_count;
                    _debuff_root[i].SetActive(true);
                }
                else
                {
                    _debuff_root[i].SetActive(false);
                }
            }

            // The debuff heading is shown only when at least one row is shown.
            if (debuff_count > 0)
                _debuff_title_root.SetActive(true);
            else
                _debuff_title_root.SetActive(false);

            int immune_count = 0;
            // Every immune text is filled, 0 included, e.g. 25 shows as "25 %"; only values above
            // 0 count toward showing the heading. Immune needs at least _immune_info_text.Length
            // entries.
            for (int i = 0; i < _immune_info_text.Length; ++i)
            {
                if (stage_arcade_info.Immune[i] > 0)
                    ++immune_count;

                _immune_info_text[i].text = $"{stage_arcade_info.Immune[i]} %";
            }

            if (immune_count > 0)
                _immune_title_root.SetActive(true);
            else
                _immune_title_root.SetActive(false);
        }

        /// <summary>
        /// Raid counterpart of the arcade Create, with the same prefab and the same steps.
        /// </summary>
        public static RaidBossInfoPopup Create(ExcelSheetData.stage_raidData stage_raid_info)
        {
            var object_prefab = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            object_prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);

            var popup_script = object_prefab.GetComponent<RaidBossInfoPopup>();
            Hub.game_world.OnRuntimeLoadedInScene(popup_script.gameObject);

            popup_script.Setting(stage_raid_info);

            return popup_script;
        }

        /// <summary>
        /// Same rules as the arcade Setting, read from raid stage data.
        /// </summary>
        private void Setting(ExcelSheetData.stage_raidData stage_raid_info)
        {
            var monster_data = Hub.data_mgr.GetMonsterData(stage_raid_info.MonsterID[stage_raid_info.MonsterID.Length - 1]);
            _boss_name_text.text = monster_data.Name;

            float recommend_base_value = stage_raid_info.StageLV * 11f;
            var recommend_attack_value = recommend_base_value * 2;
            var recommend_defense_value = recommend_base_value;
            var hero_battle_power = Hub.user._selected_hero.GetBattlePower();
            var hero_p_attack_value = Hub.user._selected_hero.GetStatValue(StatType.kAttack);
            var hero_m_attack_value = Hub.user._selected_hero.GetStatValue(StatType.kSpell);
            var hero_p_defense_value = Hub.user._selected_hero.GetStatValue(StatType.kAttackDefense);
            var hero_m_defense_value = Hub.user._selected_hero.GetStatValue(StatType.kSpellDefense);

            _detail_recommend_attack_value.text = $"{recommend_attack_value:n0}";
            _detail_recommend_defense_value.text = $"{recommend_defense_value:n0}";
            _detail_hero_p_attack_value.text = Utill.GetRecommendedHeroPowerText(recommend_attack_value, hero_p_attack_value, -1100.0f);
            _detail_hero_m_attack_value.text = Utill.GetRecommendedHeroPowerText(recommend_attack_value, hero_m_attack_value, -1100.0f);
            _detail_hero_p_defense_value.text = Utill.GetRecommendedHeroPowerText(recommend_defense_value, hero_p_defense_value, -550.0f);
            _detail_hero_m_defense_value.text = Utill.GetRecommendedHeroPowerText(recommend_defense_value, hero_m_defense_value, -550.0f);

            int debuff_count = 0;
            for (int i = 0; i < _debuff_root.Length; ++i)
            {
                if (stage_raid_info.Debuff[i] > 0)
                {
                    ++debuff_count;
                    _debuff_root[i].SetActive(true);
                }
                else
                {
                    _debuff_root[i].SetActive(false);
                }
            }

            if (debuff_count > 0)
                _debuff_title_root.SetActive(true);
            else
                _debuff_title_root.SetActive(false);


            int immune_count = 0;
            for (int i = 0; i < _immune_info_text.Length; ++i)
            {
                if (stage_raid_info.Immune[i] > 0)
                    ++immune_count;

                _immune_info_text[i].text = $"{stage_raid_info.Immune[i]} %";
            }

            if (immune_count > 0)
                _immune_title_root.SetActive(true);
            else
                _immune_title_root.SetActive(false);
        }

        public void OnClose()
        {
            // While the flag is set, closing goes through EscapeManager.Run; otherwise the popup
            // is destroyed directly.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
                return;
            }

            RunCancel();
        }

        private void RunCancel()
        {
            Destroy(gameObject);
        }

        private void EscapeCancel()
        {
            // Cleared first so OnDestroy skips its Pop.
            _is_escape_close_apply = false;
            RunCancel();
        }

        private void OnDestroy()
        {
            // Pops only while the flag is still set.
            if (_is_escape_close_apply == true)
                EscapeManager.instance.Pop();
        }
    }
}
