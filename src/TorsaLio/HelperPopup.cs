/*
 * Shows a tabbed help panel, loaded from an asset bundle and placed under the UI popup canvas.
 * Open builds the instance and runs Init, which releases the in-game HUD and selects the first
 * tab. When the current scene is a TownScene, Open keeps that scene's virtual pad Phase callback
 * so the pad is turned off now and back on in RunClose. While EscapeClose is registered, closing
 * goes through EscapeManager; EscapeClose clears the flag first, so later clicks close directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.GameServer;
using TorsaLio.CalraroPlugin;

namespace TorsaLio
{
    public class HelperPopup : MonoBehaviour
    {
        [HeaderAttribute("Tab")]
        [SerializeField]
        GameObject[] _tab_active;
        [SerializeField]
        GameObject[] _desc_object;

        bool _is_loading = false;
        System.Action<bool> _virtual_pad_event = null;

        //---------------------------------------------------------------
        EscapeManager _escape_manager { get; set; }
        bool _is_escape_close_apply { get; set; }

        //---------------------------------------------------------------
        public static void Open()
        {
            GameObject prefab_object = AssetBundleManager.Load("03_town", "pop_help", false) as GameObject;
            prefab_object.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
            var component = prefab_object.GetComponent<HelperPopup>();
            component.Init();

            // The pad callback is stored only for town scenes; elsewhere it stays null, and both
            // the disable below and the re-enable in RunClose are skipped.
            if (SceneManager.instance.current_scene is TownScene)
                component._virtual_pad_event = ((TownScene)SceneManager.instance.current_scene)._virtualPad.Phase;
            else
                component._virtual_pad_event = null;

            if (component._virtual_pad_event != null)
                component._virtual_pad_event(false);

            Hub.game_world.OnRuntimeLoadedInScene(component.gameObject);
            Hub.game_world.OnRuntimeLoadedInSceneHelp(component.gameObject);

            component._is_escape_close_apply = true;
            component._escape_manager = EscapeManager.instance;
            component._escape_manager.Push(component.EscapeClose);
        }

        //---------------------------------------------------------------
        private void Init()
        {
            Hub.in_game_hud.Release();

            OnClickTab(0);
        }

        /// <summary>
        /// Tab buttons and description objects are parallel arrays indexed together, so
        /// _desc_object needs at least as many entries as _tab_active; a tab outside the range,
        /// such as -1, hides every entry.
        /// </summary>
        public void OnClickTab(int tab)
        {
            // 탭 버튼 처리
            for (int i = 0; i < _tab_active.Length; ++i)
            {
                _tab_active[i].SetActive(i == tab);
                _desc_object[i].SetActive(i == tab);
            }
        }

        public void OnClickClose()
        {
            if (_is_escape_close_apply)
                EscapeManager.instance.Run();
            else
                RunClose();
        }

        void RunClose()
        {
            if (_virtual_pad_event != null)
                _virtual_pad_event(true);

            Destroy(gameObject);
        }

        private void EscapeClose()
        {
            _is_escape_close_apply = false;
            RunClose();
        }
        
    }
}
