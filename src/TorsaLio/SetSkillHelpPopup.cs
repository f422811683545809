/*
 * Shows the set-skill help popup on the Canvas2 popup root and ties its closing to the
 * EscapeManager stack. Open loads and parents the object, then registers EscapeClose as an escape
 * handler. OnClose goes through the manager while that handler is registered. EscapeClose clears
 * the flag before destroying. Because of this, OnDestroy pops the stack only when the popup is
 * destroyed some other way.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class SetSkillHelpPopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "pop_help_equip_set_skill_(new)";

        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }
        private void Awake()
        {
            Hub.game_world.OnRuntimeLoadedInScene(this.gameObject);
        }

        public static void Open()
        {
            GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
            go.GetComponent<SetSkillHelpPopup>().EscapeCloseSetting();
        }


        /// <summary>
        /// Must run once after loading. It sets the flag that OnClose and OnDestroy check and
        /// pushes this popup's handler.
        /// </summary>
        public void EscapeCloseSetting()
        {
            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
        }

        #region Close
        public void OnClose()
        {
            // While registered, closing goes through EscapeManager.Run instead of destroying
            // directly, so the manager's stack and the popup stay in step.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Run();
            }
            else
            {
                RunClose();
            }
        }

        private void RunClose()
        {
            GameObject.Destroy(this.gameObject);
        }

        private void EscapeClose()
        {
            // The flag is cleared first, so OnDestroy does not Pop an entry the manager has
            // already consumed.
            _is_escape_close_apply = false;
            RunClose();
        }

        private void OnDestroy()
        {
            // Reached with the flag still set only when the object is destroyed without going
            // through EscapeClose. The registered entry is then removed here.
            if (_is_escape_close_apply == true)
            {
                EscapeManager.instance.Pop();
            }
        }
        #endregion
    }
}
