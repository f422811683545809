/*
 * Smith scene popup. Open loads 03_town_smith from the 03_town bundle under the UI scene canvas.
 * Init hides the in-game HUD and the current scene, sets the header to kSmith, and pushes
 * EscapeClose onto EscapeManager. Init is private, so Open is its only entry.
 */
using UnityEngine;

namespace TorsaLio
{
    // v114 [대장간 SCENE POPUP]
    // 진입 시 HUD 숨김
    // 종료 시 HUD 돌아옴
    public class SmithScenePopup : MonoBehaviour
    {
        private const string kBundlePath = "03_town";
        private const string kResourcePath = "03_town_smith";
        private EscapeManager _escape_manager { get; set; }
        private bool _is_escape_close_apply { get; set; }



        public static SmithScenePopup Open()
        {
            var go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            go.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Scene").transform, false);
            var popup = go.GetComponent<SmithScenePopup>();
            popup.Init();
            return popup;
        }

        private void Init()
        {
            Hub.scene_mgr.ClearInGameHud();
            Hub.scene_mgr.current_scene.gameObject.SetActive(false);
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kSmith, null);

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
            Hub.instance.ActiveSceneLoading();
        }

        /// <summary>
        /// Restores what Init hid, in this order: the current scene is switched back on,
        /// TownScene.NewCheck runs when the scene has one, and the header goes to kTown. Destroy is
        /// deferred to the end of the frame, so OnClosedSceneEvent still runs before OnDestroy.
        /// </summary>
        private void RunClose()
        {
            Hub.scene_mgr.current_scene.gameObject.SetActive(true);
            var town_scene = Hub.scene_mgr.current_scene.GetComponent<TownScene>();
            if (town_scene != null)
            {
                town_scene.NewCheck();
            }
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kTown, null);
            Hub.instance.ActiveSceneLoading();
            Destroy(gameObject);
            Hub.game_world.OnClosedSceneEvent();


        }

        private void EscapeClose()
        {
            // Cleared first so OnDestroy skips its Pop when the popup closes by escape.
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
