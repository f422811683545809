/*
 * Tab button instantiated from the 91_etc bundle. Create builds a labeled, clickable tab,
 * LockCreate builds a locked placeholder, and Setting rebinds the id and callback when an instance
 * is reused. A click reports the tab's id to its callback. SetSelected(int) lets a group highlight
 * only the tab whose id matches the chosen index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // v114 강화->탭버튼
    public class TabButton : MonoBehaviour
    {
        private const string kBundlePath = "91_etc";
        private const string kResourcePath = "tab_button";

#pragma warning disable 0649
        [SerializeField] private Text _label_text;
        [SerializeField] private GameObject _lock_obj;
        [SerializeField] private GameObject _active_obj;
#pragma warning restore 0649
        private int _id;
        /// <summary>
        /// Stays null for tabs built by LockCreate unless Setting is called later, so clicking such
        /// a tab does nothing.
        /// </summary>
        private Action<int> _click_event;

        public static TabButton Create(Transform parent, int id, string label, bool is_active, Action<int> click_event)
        {
            var go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(parent, false);
            var item = go.GetComponent<TabButton>();
            item._id = id;
            item._click_event = click_event;
            item._label_text.text = label;
            item._active_obj.SetActive(is_active);
            // Shows the label and hides the lock explicitly, so the tab appears unlocked whatever
            // the prefab's stored state.
            item._lock_obj.SetActive(false);
            item._label_text.gameObject.SetActive(true);

            return item;
        }

        public static TabButton LockCreate(Transform parent)
        {
            var go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(parent, false);
            var item = go.GetComponent<TabButton>();
            item._active_obj.SetActive(false);
            item._lock_obj.SetActive(true);
            item._label_text.gameObject.SetActive(false);

            return item;
        }


        //Object Pool에서 사용할 함수
        public void Setting(int id, Action<int> click_event)
        {
            // Only the id and callback change. The label text and the visibility of the lock and
            // active markers stay as they were.
            _id = id;
            _click_event = click_event;
        }

        public void SetSelected(bool is_selected)
        {
            _active_obj.SetActive(is_selected);
        }
        public void SetSelected(int index)
        {
            // For example, with tabs whose ids are 0, 1 and 2 and an index of 1, only tab 1 shows
            // its active marker and the others hide it.
            _active_obj.SetActive(index == _id);
        }
        public void OnClick()
        {
            if (_click_event != null)
            {
                _click_event(_id);
            }
        }
    }
}
