/*
 * Opens a popup from an asset bundle under the second popup root and sets its title. It registers
 * EscapeClose with EscapeManager. While that entry is pushed, the close button goes through
 * EscapeManager.Run. The _is_escape_close_apply flag records whether the entry is still pushed, so
 * OnDestroy pops it only in that case.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    // 만든 사람들 / 감사한 분들 목록 팝업.
    public class StaffrollPopup : MonoBehaviour
    {
        const string kBundlePath = "03_town";
        const string kResourcePath = "pop_staffroll";

        [SerializeField] Text _title_text = null;

        bool _is_escape_close_apply { get; set; }

        public static StaffrollPopup Open(string title)
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
            go.transform.SetParent(GameObject.Find(HierarchyPath.kPopupRoot2).transform, false);
            StaffrollPopup popup = go.GetComponent<StaffrollPopup>();
            popup._title_text.text = title;
            popup._is_escape_close_apply = true;
            EscapeManager.instance.Push(popup.EscapeClose);
            return popup;
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Run();
                return;
            }
            Destroy(gameObject);
        }

        void EscapeClose()
        {
            // Cleared before Destroy so OnDestroy does not Pop this entry a second time.
            _is_escape_close_apply = false;
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
