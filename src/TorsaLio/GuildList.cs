/*
 * Builds one guild card for a guild list from a server guild record and passes taps to a callback
 * the caller supplies. Create loads and parents the card, stores the callback and runs Init. Init
 * looks up the guild's icon ID in the sheet data and fills in the score, member count and name.
 */
namespace TorsaLio
{
    using GameServer;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildList : MonoBehaviour
    {
        public delegate void OnClickEvent(GuildList guild_list);

        private const string kSlotBoxBundlePath = "03_town";
        private const string kResourcePath = "list_guild_card";

        [SerializeField]
        Image _guild_icon;

        [SerializeField]
        Text _guild_score;

        [SerializeField]
        Text _guild_member;

        [SerializeField]
        Text _guild_name;

        OnClickEvent _click_delegate = null;

        /// <summary>
        /// Kept so the receiver of a tap can read it back through GetGuildInfo.
        /// </summary>
        Guild _guild_info;

        int _guild_member_max;

        public Guild GetGuildInfo()
        {
            return _guild_info;
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);

            AssetBundleManager.TextFontRefresh(gameObject);
        }

        void Update()
        {
            
        }

        public static GuildList Create(Transform parent, Guild guild_info, OnClickEvent click_delegate)
        {
            GameObject instance = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            instance.transform.SetParent(parent, false);

            GuildList guild_list = instance.GetComponent<GuildList>();
            guild_list._click_delegate = click_delegate;
            guild_list.Init(guild_info);

            return guild_list;
        }

        void Init(Guild guild_info)
        {
            _guild_info = guild_info;

            // The guild record stores only an icon ID; the sheet row gives the file name used to
            // load the sprite.
            ExcelSheetData.guild_iconData guild_icon_info = Hub.data_mgr.GetGuildIconData(guild_info.icon);
            _guild_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildIconBundlePath(), guild_icon_info.IconFile);
            // The member cap comes from global sheet data, so every card shows the same maximum,
            // e.g. "12/30" for 12 members with a cap of 30.
            _guild_member_max = Hub.data_mgr.GetGuildGlobalData().GuildMemberMax;

            // The score is written with a plain "{0}", so no group separators are added.
            _guild_score.text = string.Format("{0}", guild_info.score);
            _guild_member.text = string.Format("{0}/{1}", guild_info.member_number, _guild_member_max);
            _guild_name.text = string.Format("{0}", guild_info.guild_name);
        }

        public void OnClickGuildInfo()
        {
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
