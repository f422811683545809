/*
 * Opens the alchemy set-option change screen as a popup on the scene canvas. Init hides the
 * current scene, gives the header this object's AlchemySetOptionChangeScene under
 * kAlchemySetOptionChange, and pushes EscapeClose onto the escape manager.
 */
using UnityEngine;

namespace TorsaLio
{
    public class AlchemySetOptionChangeScenePopup : MonoBehaviour
    {
        const string kBundlePath = "03_town";
        const string kResourcePath = "03_town_alchemy_setoption_change";

        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }

        public static AlchemySetOptionChangeScenePopup Open()
        {
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Scene").transform, false);
            AlchemySetOptionChangeScenePopup ret = prefab.GetComponent<AlchemySetOptionChangeScenePopup>();
            ret.Init();

            return ret;
        }

        void Init()
        {
            Hub.scene_mgr.ClearInGameHud();
            Hub.scene_mgr.current_scene.gameObject.SetActive(false);
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kAlchemySetOptionChange, GetComponent<AlchemySetOptionChangeScene>());

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
            Hub.instance.ActiveSceneLoading();
        }

        /// <summary>
        /// Only the header returns to kAlchemy before the popup is destroyed. The scene hidden in
        /// Init is not reactivated here, and no closed-scene event is sent.
        /// </summary>
        void RunClose()
        {
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kAlchemy, null);
            Hub.instance.ActiveSceneLoading();

            Destroy(gameObject);
        }

        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// The escape entry from Init is popped unless EscapeClose already ran, since EscapeClose
        /// sets the flag to false first.
        /// </summary>
        void OnDestroy()
        {
            if (_is_escape_close_apply)
            {
                EscapeManager.instance.Pop();
            }
        }
    }
}
