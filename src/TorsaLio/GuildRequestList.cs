/*
 * Builds one row of a guild join-request list and routes its three buttons to callers. Create
 * loads the row prefab, parents it, stores the accept, reject and hero-info delegates and then
 * calls Init. Init keeps the request and fills in the level, nickname, battle power and a face
 * icon chosen by hero class. Each click handler passes the row itself to its delegate, so the
 * receiver reads the request through GetGuildJoinMemberInfo to know which applicant was acted on.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    public class GuildRequestList : MonoBehaviour
    {
        const string kSlotBoxBundlePath = "03_town";
        const string kResourcePath = "list_guild_request_member";

        [SerializeField] Image _guild_request_face_icon;
        [SerializeField] Text _guild_request_level;
        [SerializeField] Text _guild_request_nickname;
        [SerializeField] Text _guild_request_power_value;

        JoinGuild _guild_request_info;
        public JoinGuild GetGuildJoinMemberInfo() { return _guild_request_info; }

        public delegate void OnClickEvent(GuildRequestList guild_request_list);
        /// <summary>
        /// Any of these three may be null, and the matching click handler then does nothing.
        /// </summary>
        OnClickEvent _click_delegate_ok;
        OnClickEvent _click_delegate_no;
        OnClickEvent _click_delegate_hero_info;

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public static GuildRequestList Create(Transform parent, JoinGuild guild_request_member_info, OnClickEvent click_delegate_ok, OnClickEvent click_delegate_no, OnClickEvent click_delegate_hero_info)
        {
            var bundle_path = kSlotBoxBundlePath;
            var respath = kResourcePath;
            var prefab = AssetBundleManager.Load(bundle_path, respath, false);
            var go = prefab as GameObject;
            // Passing false keeps the prefab's local layout under the list parent rather than its
            // world placement.
            go.transform.SetParent(parent, false);

            var ret = go.GetComponent<GuildRequestList>();
            ret._click_delegate_ok = click_delegate_ok;
            ret._click_delegate_no = click_delegate_no;
            ret._click_delegate_hero_info = click_delegate_hero_info;

            ret.Init(guild_request_member_info);

            return ret;
        }

        void Init(JoinGuild guild_request_member_info)
        {
            _guild_request_info = guild_request_member_info;

            var global_data = Hub.data_mgr.GetGuildGlobalData();

            // Level is shown with a "Lv." prefix, so hero_level 27 gives "Lv.27".
            _guild_request_level.text = string.Format("Lv.{0}", guild_request_member_info.hero_level);          
            _guild_request_nickname.text = guild_request_member_info.hero_nickname;
            // The format "#,0.#" groups thousands and keeps at most one decimal digit, using the
            // current culture's separators. After the localized label, 12345.67 shows as
            // "12,345.7" and a whole 5000 shows as "5,000".
            _guild_request_power_value.text = string.Format("{0} {1:#,0.#}", Hub.GetLang(ExcelSheetData.GlobalText.kHeroBattlePower), guild_request_member_info.hero_battle_power);
            // The face sprite depends only on the hero class, which the path helper turns into the
            // sprite path inside the face icon bundle.
            _guild_request_face_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroFaceIconBundlePath(), AssetBundlePath.GetHeroFaceIconPath(guild_request_member_info.hero_class));
        }

        public void OnClickRequestOk()
        {
            if (_click_delegate_ok != null)
                _click_delegate_ok(this);
        }

        public void OnClickRequestNo()
        {
            if (_click_delegate_no != null)
                _click_delegate_no(this);
        }

        public void OnClickHeroInfo()
        {
            if (_click_delegate_hero_info != null)
                _click_delegate_hero_info(this);
        }
    }
}
