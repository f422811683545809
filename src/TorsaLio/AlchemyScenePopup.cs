/*
 * Opens the alchemy screen as a popup over the town. Open loads the prefab, parents it under the
 * UI scene canvas and runs Init. Init hides the current scene, sets the header to kAlchemy with no
 * scene component, and registers EscapeClose. Closing brings the town back, lets it refresh via
 * NewCheck, and reports the close to the game world.
 */
using UnityEngine;

namespace TorsaLio
{
    public class AlchemyScenePopup : MonoBehaviour
    {
        const string kBundlePath = "03_town";
        const string kResourcePath = "03_town_alchemy";

        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }

        public static AlchemyScenePopup Open()
        {
            GameObject prefab = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
            prefab.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Scene").transform, false);
            AlchemyScenePopup ret = prefab.GetComponent<AlchemyScenePopup>();
            ret.Init();

            return ret;
        }

        void Init()
        {
            Hub.scene_mgr.ClearInGameHud();
            Hub.scene_mgr.current_scene.gameObject.SetActive(false);
            // Unlike the other popups here, no scene component is passed to the header, only the
            // kAlchemy index.
            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kAlchemy, null);

            _is_escape_close_apply = true;
            _escape_manager = EscapeManager.instance;
            _escape_manager.Push(EscapeClose);
            Hub.instance.ActiveSceneLoading();
        }

        void RunClose()
        {
            // Reactivates the scene hidden in Init. NewCheck runs only if that scene has a
            // TownScene component.
            Hub.scene_mgr.current_scene.gameObject.SetActive(true);
            var town = Hub.scene_mgr.current_scene.GetComponent<TownScene>();
            if (town != null)
                town.NewCheck();

            Hub.scene_mgr.header_ui.ChangeScene(SceneIndex.kTown, null);
            Hub.instance.ActiveSceneLoading();

            Destroy(gameObject);

            Hub.game_world.OnClosedSceneEvent();
        }

        void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }

        /// <summary>
        /// Pops the escape entry only when EscapeClose has not already cleared the flag.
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
