/*
 * Drives one InfiniteScroll of achievement rows with a fixed row count. When the scroll reports
 * setup is done, OnPostSetupItems subscribes OnUpdateItem and sizes the content from _max. From
 * then on each recycled row is shown or hidden by its index and refilled with the current tab. Row
 * clicks come back through OnBtnEvent and go on to the delegate that EventSetting stored, so
 * TabSetting and EventSetting need to run before rows refresh.
 */
using TorsaLio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio {
    [RequireComponent(typeof(InfiniteScroll))]
    public class AchievementControllerLimited : UIBehaviour, IInfiniteScrollSetup {
        public delegate void OnClickEvent(AchievementList achievement_frame);
        OnClickEvent _click_delegate = null;

        [SerializeField]
        [Range(1, 999)]
        private int _max = 30;
        public int max {
            get { return _max; }
            set { _max = value; }
        }

        int _select_setitemicon = 0;
        int _achievement_tab = 0;

        public void OnPostSetupItems() {
            var infiniteScroll = GetComponent<InfiniteScroll>();
            infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

            // Clamped stops the view from being dragged past the content edges.
            GetComponentInParent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

            RectTransform parentRectTransform = GetComponent<RectTransform>();
            Vector2 parentSize = parentRectTransform.sizeDelta;
            if (GetComponentInParent<ScrollRect>().horizontal) {
                // Content length is itemScale times _max, read as it stands at this call, e.g. 100
                // × 30 = 3000. When both axes scroll, both sides are set.
                parentSize.x = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
            if (GetComponentInParent<ScrollRect>().vertical) {
                parentSize.y = infiniteScroll.itemScale * _max;
                parentRectTransform.sizeDelta = parentSize;
            }
        }

        public void OnUpdateItem(int itemCount, GameObject obj) {
            // Recycled rows can be handed indices past the end, so only 0 to _max-1 are drawn.
            // With _max 30, index 30 is hidden.
            if (itemCount < 0 || itemCount >= _max) {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);
            AchievementList achievement_list = obj.GetComponentInChildren<AchievementList>();
            // OnBtnEvent is passed as the row's click callback, so a click reaches _click_delegate
            // even if EventSetting runs after this row was filled.
            achievement_list.Achievement_Update(itemCount, _achievement_tab, OnBtnEvent);
        }

        public void TabSetting(int mail_tab) {
            _achievement_tab = mail_tab;
        }

        public void EventSetting(OnClickEvent click_delegate) {
            _click_delegate = click_delegate;
        }

        public void OnBtnEvent(AchievementList achievement_frame) {
            if(_click_delegate != null) {
                _click_delegate(achievement_frame);
            }
        }
    }
}
