/*
 * Popup opened over the smith screen from the 03_town_smith_upgrade prefab. Open parents it under
 * the UI scene canvas and prepares its SmithMainUpgrade. Init then hides the HUD and the current
 * scene, sets the header to kSmithUpgrade, and registers EscapeClose with EscapeManager. Closing
 * sets the header back to kSmith and destroys the popup, leaving the hidden scene inactive.
 */
using UnityEngine;

// v114 강화->보유 팝업
namespace TorsaLio
{
    public class SmithMainUpgradePopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "03_town_smith_upgrade";
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }



        public static SmithMainUpgradePopup Open()
        {
            var go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Scene").transform, false);
            var popup = go.GetComponent<SmithMainUpgradePopup>();
            // Prepares the sibling SmithMainUpgrade before Init passes it to the header's
            // ChangeScene.
            popup.GetComponent<SmithMainUpgrade>().SmithSetting();
            popup.Init();
            return popup;
        }

        private void Init()
        {
            Hub.scene_mgr.ClearInGameHud();
            Hub.scene_mgr.current_scene.gameObject.SetActive(false);
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kSmithUpgrade, GetComponent<SmithMainUpgrade>());

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
            Hub.instance.ActiveSceneLoading();
        }

        private void RunClose()
        {

            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kSmith, null);
            Hub.instance.ActiveSceneLoading();
            Destroy(gameObject);


        }

        private void EscapeClose()
        {
            // Turning the flag off here keeps OnDestroy from calling Pop on the escape path. Any
            // other destruction still pops the handler pushed in Init.
            _is_escape_close_apply = false;
            RunClose();
        }

        private void OnDestroy()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
