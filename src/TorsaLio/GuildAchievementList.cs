/*
 * Builds one row of a guild achievement list from a sheet entry and the selected hero's progress
 * record, and passes taps to a callback the caller supplies. Create loads the row asset, parents
 * it, stores the callback and runs Init at once, so the row is filled before Unity calls Start,
 * which registers it with the scene and refreshes fonts. Init fills the name, description, reward
 * icon and "name xN" label. It then writes a capped progress counter and a slider value, and shows
 * exactly one of three status buttons. The click handler passes the row itself, so the caller
 * reads the stored record and sheet entry through the two getters.
 */
namespace TorsaLio
{
    using GameServer;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildAchievementList : MonoBehaviour
    {
        public delegate void OnClickEvent(GuildAchievementList guild_achievement_data);

        private const string kSlotBoxBundlePath = "03_town";
        private const string kResourcePath = "list_guild_achievement";

        [SerializeField]
        Text _guild_achievement_name;

        [SerializeField]
        Text _guild_achievement_desc;

        [SerializeField]
        Text _guild_achievement_count;

        [SerializeField]
        Transform _guild_achievement_reward_icon;

        [SerializeField]
        Text _guild_achievement_reward_count;

        [SerializeField]
        Slider _guild_achievement_slider;

        [SerializeField]
        GameObject _guild_achievement_process_btn;

        [SerializeField]
        GameObject _guild_achievement_reward_btn;

        [SerializeField]
        GameObject _guild_achievement_finish_btn;

        /// <summary>
        /// Null when the selected hero has no record for this achievement; Init treats that as zero
        /// progress and shows the process button.
        /// </summary>
        GuildAchievement _guild_achievement_info;
        ExcelSheetData.guild_achievementData _guild_achievement_data;
        OnClickEvent _click_delegate = null;

        public GuildAchievement GetGuildAchievementInfo()
        {
            return _guild_achievement_info;
        }

        public ExcelSheetData.guild_achievementData GetGuildAchievementData()
        {
            return _guild_achievement_data;
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);

            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public static GuildAchievementList Create(Transform parent, ExcelSheetData.guild_achievementData guild_achievement_data, OnClickEvent click_delegate)
        {
            // If the loaded asset is not a GameObject, the as-cast yields null and the next line
            // throws.
            GameObject instance = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            instance.transform.SetParent(parent, false);

            GuildAchievementList guild_achievement = instance.GetComponent<GuildAchievementList>();
            // Set before Init so the callback is already in place when the row is returned.
            guild_achievement._click_delegate = click_delegate;
            guild_achievement.Init(guild_achievement_data);

            return guild_achievement;
        }

        void Init(ExcelSheetData.guild_achievementData guild_achievement_data)
        {
            _guild_achievement_info = Hub.user._selected_hero.GetGuildAchievement(guild_achievement_data.ID);
            _guild_achievement_data = guild_achievement_data;

            _guild_achievement_name.text = guild_achievement_data.Name;
            _guild_achievement_desc.text = guild_achievement_data.Description;

            ItemIcon.Create(_guild_achievement_reward_icon, guild_achievement_data.RewardID, null, false, false, false);

            ExcelSheetData.itemData item_data = Hub.data_mgr.GetItemData(guild_achievement_data.RewardID);
            _guild_achievement_reward_count.text = string.Format("{0} x{1}", item_data.Name, guild_achievement_data.RewardNum);

            if (_guild_achievement_info != null)
            {
                // The shown count is capped at the goal: progress 150 with QuestParam 100 shows
                // "[100/100]". The "#,0.#" format adds group separators, so 1234 shows as "1,234".
                if (_guild_achievement_info.achievement_param >= guild_achievement_data.QuestParam)
                {
                    _guild_achievement_count.text = string.Format("[{0:#,0.#}/{1:#,0.#}]", guild_achievement_data.QuestParam, guild_achievement_data.QuestParam);
                }
                else
                {
                    _guild_achievement_count.text = string.Format("[{0:#,0.#}/{1:#,0.#}]", _guild_achievement_info.achievement_param, guild_achievement_data.QuestParam);
                }

                // Float division gives a fraction, e.g. 30/120 = 0.25. The value is not capped
                // here, but Unity's Slider clamps it to its own min and max. A QuestParam of 0
                // gives infinity or NaN instead of an exception.
                _guild_achievement_slider.value = ((float)_guild_achievement_info.achievement_param) / ((float)guild_achievement_data.QuestParam);
            }
            else
            {
                // "0" is passed as a string, so the numeric format does not apply to it and it
                // prints as is.
                _guild_achievement_count.text = string.Format("[{0:#,0.#}/{1:#,0.#}]", "0", guild_achievement_data.QuestParam);
                _guild_achievement_slider.value = 0;
            }


            // All three buttons are hidden first, so exactly one is turned on below whatever state
            // the asset was saved in.
            _guild_achievement_process_btn.SetActive(false);
            _guild_achievement_reward_btn.SetActive(false);
            _guild_achievement_finish_btn.SetActive(false);

            if (_guild_achievement_info != null)
            {
                // Not cleared shows the process button. Cleared with is_take_reward true shows the
                // reward button. Cleared with is_take_reward false shows the finish button.
                if (_guild_achievement_info.is_clear == false)
                {
                    _guild_achievement_process_btn.SetActive(true);
                }
                else if (_guild_achievement_info.is_clear == true && _guild_achievement_info.is_take_reward == true)
                {
                    _guild_achievement_reward_btn.SetActive(true);
                }
                else
                {
                    _guild_achievement_finish_btn.SetActive(true);
                }
            }
            else
            {
                _guild_achievement_process_btn.SetActive(true);
            }
        }

        public void OnClickGetBtn()
        {
            // Does nothing when Create was given a null callback.
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
