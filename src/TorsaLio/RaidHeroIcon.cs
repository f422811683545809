/*
 * Shows one of the player's heroes in the raid entry list and toggles whether it enters too. Set
 * draws the face, name and marks and keeps a reference to the caller's enter_hero_list, which
 * OnClick then edits in place, so the caller and every icon given the same list see each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 레이드에 함께 들어갈 내 다른 영웅 선택 아이콘
    public class RaidHeroIcon : MonoBehaviour
    {
        [SerializeField] private Image _face_image;
        [SerializeField] private Text _nickname_text;
        [SerializeField] private GameObject _selected_hero_mark;   // 지금 플레이중인 영웅
        [SerializeField] private GameObject _enter_mark;           // 함께 입장
        [SerializeField] private GameObject _lock_object;          // 만들지 않은 영웅

        private int _data_id;
        private bool _is_selected_hero;
        private bool _is_hired;
        private List<int> _enter_hero_list;

        public void Set(int index, int data_id, bool is_selected_hero, bool is_hired, bool is_enter, string nickname, List<int> enter_hero_list)
        {
            _data_id = data_id;
            _is_selected_hero = is_selected_hero;
            _is_hired = is_hired;
            _enter_hero_list = enter_hero_list;

            ExcelSheetData.heroData hero_data = Hub.data_mgr.GetHeroData(data_id);
            // Hired heroes get the colour face of their class and unhired ones the grey face, both
            // from the same face icon bundle.
            _face_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetHeroFaceIconBundlePath(),
                is_hired ? AssetBundlePath.GetHeroFaceIconPath((int)hero_data.Class) : AssetBundlePath.GetHeroFaceIconGrayPath((int)hero_data.Class));
            _nickname_text.text = nickname;

            _selected_hero_mark.SetActive(is_selected_hero);
            _lock_object.SetActive(!is_hired);
            // The hero being played never shows the enter mark, even when is_enter is true.
            _enter_mark.SetActive(is_enter && !is_selected_hero);
        }

        // 함께 입장 선택/해제 (플레이중인 영웅과 만들지 않은 영웅은 제외)
        public void OnClick()
        {
            if (_is_selected_hero || !_is_hired)
                return;

            // Toggles the entry in the shared list: with [3, 7], a click on hero 7 leaves [3], and
            // the mark below follows the list.
            if (_enter_hero_list.Contains(_data_id))
                _enter_hero_list.Remove(_data_id);
            else
                _enter_hero_list.Add(_data_id);

            _enter_mark.SetActive(_enter_hero_list.Contains(_data_id));
        }
    }
}
