/*
 * Declares the inspector-assigned texts, reward and servant lists, tower reward widgets, arrows
 * and booster nodes of a stage info popup, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.UserData;

namespace TorsaLio
{
    // 던전 스테이지 정보
    public class StageInfoPopup : MonoBehaviour
    {
        /// <summary>
        /// Bundle and resource names for this popup's prefab, in the same pattern other popups pass
        /// to AssetBundleManager.Load.
        /// </summary>
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "stage_info";

        [SerializeField]
        private Text _title_text;
        [SerializeField]
        private Text _reward_text;
        [SerializeField]
        private Text _servant_text;
        [SerializeField]
        private Text _booster_text;
        [SerializeField]
        private Text _servant_btn_text;
        [SerializeField]
        private Text _skill_btn_text;
        [SerializeField]
        private Text _hero_btn_text;
        [SerializeField]
        private Text _start_btn_text;
        [SerializeField]
        private Text _energy_text;
        [SerializeField]
        private GameObject _reward_list_object;
        [SerializeField]
        private GameObject _servant_list_object;
        [SerializeField]
        private GameObject _tower_clear_reward_list_object;
        [SerializeField]
        private GameObject _tower_money_reward_object;
        [SerializeField]
        private Image _tower_money_reward_icon_image;
        [SerializeField]
        private Text _tower_money_reward_value_text;
        [SerializeField]
        private Transform _tower_item_reward_transform;
        [SerializeField]
        private GameObject _left_arrow_object;
        [SerializeField]
        private GameObject _right_arrow_object;

        /// <summary>
        /// Array lengths and contents both come from the inspector.
        /// </summary>
        [SerializeField]
        private Transform[] _icon_transform;
        [SerializeField]
        private Transform[] _servant_transform;
        /// <summary>
        /// Unity deserializes the inspector's array over this four-element initializer, so the
        /// initializer only matters where no serialized value exists yet, such as a freshly added
        /// component.
        /// </summary>
        [SerializeField]
        BoosterItemNode[] _booster_nodes = new BoosterItemNode[4];
    }
}
