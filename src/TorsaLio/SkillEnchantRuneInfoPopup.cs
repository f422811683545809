/*
 * Loads the rune info popup prefab from the asset bundle and parents it under the popup node of
 * the chosen canvas, using the same path rule as SkillDetailInfoPopup.GetPopupPath. It then moves
 * the RuneItemDetailInfo panel to the side opposite the tapped icon. The panel's close event
 * destroys the whole popup object.
 */
using UnityEngine;

namespace TorsaLio
{
    // 스킬에 장착한 룬 정보 팝업. 내용은 RuneItemDetailInfo 가 보여준다.
    public class SkillEnchantRuneInfoPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_skill_rune_info";

        [SerializeField] private RuneItemDetailInfo _rune_item_detail_info;
        [SerializeField] private Transform _left_root;
        [SerializeField] private Transform _right_root;

        public static SkillEnchantRuneInfoPopup Open(RuneIcon rune_icon, Transform owner_icon, int canvas_index)
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find(SkillDetailInfoPopup.GetPopupPath(canvas_index)).transform, false);

            SkillEnchantRuneInfoPopup popup = go.GetComponent<SkillEnchantRuneInfoPopup>();
            popup.Init(rune_icon, owner_icon);
            return popup;
        }

        void Init(RuneIcon rune_icon, Transform owner_icon)
        {
            // A world x below zero puts the panel under the right root, and any other x puts it
            // under the left root; false keeps the panel's local layout.
            _rune_item_detail_info.transform.SetParent(owner_icon.position.x < 0f ? _right_root : _left_root, false);
            _rune_item_detail_info.SetEvent(OnClose);
            _rune_item_detail_info.Show(rune_icon);
        }

        void OnClose(RuneIcon rune_icon)
        {
            Destroy(gameObject);
        }
    }
}
