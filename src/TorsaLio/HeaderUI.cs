/*
 * Currency bar drawn above scenes. ChangeScene turns it on only for scenes whose bundle path is
 * the town bundle and then refreshes the gold, ruby and pstone texts from user data. The other
 * handlers open the matching shop tab, toggle the game center icon or refresh the fonts.
 */
using UnityEngine;
using UnityEngine.UI;
using ExcelSheetData;

namespace TorsaLio
{
    // 화면 위의 재화 표시줄 (AssetBundlePath.kHeaderUI). 마을 쪽 씬에서만 보인다.
    public class HeaderUI : MonoBehaviour
    {
        [SerializeField] Text _gold_text = null;
        [SerializeField] Text _ruby_text = null;
        [SerializeField] Text _pstone_text = null;
        [SerializeField] GameObject _gamecenter_icon = null;

        /// <summary>
        /// The exact scene index last passed in; the chat check needs the town scene itself, not
        /// just any scene in the town bundle.
        /// </summary>
        SceneIndex _scene_index = SceneIndex.kNone;

        // 씬 (또는 씬 팝업) 이 바뀌었다.
        public void ChangeScene(SceneIndex scene_index, MonoBehaviour scene)
        {
            _scene_index = scene_index;
            bool is_visible = AssetBundlePath.GetSceneBundlePath(scene_index) == AssetBundlePath.kTown;
            gameObject.SetActive(is_visible);
            if (is_visible)
            {
                // Money texts are refreshed only when the bar is shown; while hidden they keep
                // their old values until the next visible scene change.
                UpdateMoney();
            }
        }

        public void UpdateMoney()
        {
            // "N0" adds group separators, for example 1234567 shows as "1,234,567".
            _gold_text.text = Hub.user.gold.ToString("N0");
            _ruby_text.text = Hub.user.ruby.ToString("N0");
            _pstone_text.text = Hub.user.pstone.ToString("N0");
        }

        // 간단 채팅 알림은 마을에서 헤더가 보일 때만.
        public bool IsCanShowSimpleChatMessage()
        {
            // Both conditions must hold: the bar is active and the current scene index is the town
            // scene.
            return gameObject.activeSelf && _scene_index == SceneIndex.kTown;
        }

        public void RefreshGamecenterIcon()
        {
            _gamecenter_icon.SetActive(Hub.instance.IsGamecenterLogin);
        }

        public void TextFontRefresh()
        {
            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public void OnClickAddGold()
        {
            ShopPopup.Open((int)ShopTabType.kGold, null);
        }

        public void OnClickAddruby()
        {
            ShopPopup.Open((int)ShopTabType.kRuby, null);
        }

        public void OnClickAddPstone()
        {
            ShopPopup.Open((int)ShopTabType.kPstone, null);
        }
    }
}
