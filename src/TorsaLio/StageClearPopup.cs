/*
 * Shows the arena result popup. The private Open loads the prefab under the popup root. It toggles
 * the win/lose objects and shows the point section only for ranked matches. OpenArenaPvP fills the
 * victory point and win streak texts and at most one reward icon. OpenArenaFriendly shows only the
 * outcome. Confirm returns to arena PvP after a ranked match and to town otherwise, then destroys
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;

namespace TorsaLio
{
    // 아레나 결과 팝업: 승패, 승점, 연승 보너스, 보상
    public class StageClearPopup : MonoBehaviour
    {
        private const string kBundlePath = "98_popup";
        private const string kResourcePath = "05_result_arena";

        [SerializeField] private GameObject _win_object;
        [SerializeField] private GameObject _lose_object;
        [SerializeField] private GameObject _point_object;
        [SerializeField] private Text _victory_point_text;
        [SerializeField] private Text _win_streak_bonus_text;
        [SerializeField] private Transform _reward_parent;

        private bool _is_rank;

        private static StageClearPopup Open(bool is_win, bool is_rank)
        {
            GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            obj.transform.SetParent(GameObject.Find(HierarchyPath.kPopupRoot).transform, false);

            StageClearPopup popup = obj.GetComponent<StageClearPopup>();
            // Remembered so OnClickConfirm knows where to return.
            popup._is_rank = is_rank;
            popup._win_object.SetActive(is_win);
            popup._lose_object.SetActive(!is_win);
            popup._point_object.SetActive(is_rank);
            Hub.game_world.OnRuntimeLoadedInScene(obj);
            return popup;
        }

        public static void OpenArenaPvP(bool is_win, int victory_point, int win_streak_bonus, Reward reward)
        {
            StageClearPopup popup = Open(is_win, true);
            popup._victory_point_text.text = victory_point.ToString();
            popup._win_streak_bonus_text.text = win_streak_bonus.ToString();
            // With no reward or a data_id of 0 or below, no reward icon is created.
            if (reward == null || reward.data_id <= 0)
                return;

            // Equipment is checked before pet, so only one icon is made even if both are set.
            if (reward.equipment_item != null)
            {
                ItemIcon.Create(popup._reward_parent, reward.equipment_item, null, false, false, false);
            }
            else if (reward.pet_item != null)
            {
                ItemIcon.Create(popup._reward_parent, reward.pet_item, null, false, false, false);
            }
            else
            {
                // Any other reward gets a bare ItemBase carrying only data_id, just for its icon.
                UserData.ItemBase item = new UserData.ItemBase();
                item.data_id = reward.data_id;
                ItemIcon.Create(popup._reward_parent, item, null, false, false, false);
            }
        }

        public static void OpenArenaFriendly(bool is_win)
        {
            Open(is_win, false);
        }

        public void OnClickConfirm()
        {
            if (_is_rank)
                Hub.game_world.GoToArenaPvP();
            else
                Hub.game_world.GoToTown();
            Destroy(gameObject);
        }
    }
}
