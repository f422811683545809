using UnityEngine;

namespace TorsaLio
{
    // 스킬 상세 정보 팝업 (랭커 정보 등에서 스킬을 눌렀을 때). 내용은 SkillDetailInfo 가 보여준다.
    public class SkillDetailInfoPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "pop_skill_detail_info";

        [SerializeField] private SkillDetailInfo _skill_detail_info;
        [SerializeField] private Transform _left_root;
        [SerializeField] private Transform _right_root;

        // 스킬 수치는 스킬 데이터에서 보여준다 (battle_hero_data 는 랭커의 영웅 정보).
        // canvas_index: 1 이면 "UI/Canvas", 2 이면 "UI/Canvas2" 의 팝업 자리에 띄운다.
        public static SkillDetailInfoPopup Open(BattleHeroData battle_hero_data, SkillIcon skill_icon, Transform owner_icon, int canvas_index)
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find(GetPopupPath(canvas_index)).transform, false);

            SkillDetailInfoPopup popup = go.GetComponent<SkillDetailInfoPopup>();
            popup.Init(skill_icon, owner_icon);
            return popup;
        }

        public static string GetPopupPath(int canvas_index)
        {
            return canvas_index > 1 ? string.Format("UI/Canvas{0}/max_size_guide/Canvas/Popup", canvas_index) : "UI/Canvas/max_size_guide/Canvas/Popup";
        }

        void Init(SkillIcon skill_icon, Transform owner_icon)
        {
            // 아이콘이 화면 왼쪽이면 오른쪽에, 오른쪽이면 왼쪽에 띄운다.
            _skill_detail_info.transform.SetParent(owner_icon.position.x < 0f ? _right_root : _left_root, false);
            _skill_detail_info.SetEvent(OnClose);
            _skill_detail_info.Show(skill_icon);
        }

        void OnClose(SkillIcon skill_icon)
        {
            Destroy(gameObject);
        }
    }
}
