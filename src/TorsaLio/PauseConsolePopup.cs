/*
 * Opens the pause menu and later undoes the pause along one of three exits. When the socket client
 * is not connected, Open also freezes time, pauses the camera, hides the in-game scene and HUD,
 * and tells the virtual pad callback to disable. It shows the town button inside an IngameScene
 * and the hero-select button otherwise, registers EscapeContinue on the escape stack, and tells
 * the optional button-view callback to hide. Continue restores time, camera, scene, callbacks and
 * HUD, while hero select and town restore much of the same state before leaving. OnDestroy pops
 * the escape entry while the flag is set and closes the camera's post effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	/// <summary>
	/// ポーズメニューポップアップ
	/// </summary>
	public partial class PauseConsolePopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_pause_console";
		//--------------------------------------------------
		public GameObject _goto_hero_select;
		public GameObject _goto_town;
		//-------------------------------------------------
		private EscapeManager _escape_manager { get; set; }     // ↓エスケープバック押下で閉じる対応フラグ
		private bool _is_escape_continue_apply { get; set; }    // ↑↓色々上書きで閉じるので対応できるように持つ
		private Action<bool> _virtual_pad_event = null;
		private Action<bool> _btn_view_event = null;
		//--------------------------------------------------
		public static void Open(Action<bool> virtual_pad_event, Action<bool> btn_view_event = null)
		{
			var obj 	= (GameObject)AssetBundleManager.Load(kBundlePath, kResourcePath, false);
			var parent 	= GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup");		// CameraContinuousBlurコンポーネントのRenderer付きカメラで撮影されるようにUI下に配置
			obj.transform.SetParent(parent.transform, false);

			var inst = obj.GetComponent<PauseConsolePopup>();
			var ingame = Hub.scene_mgr.current_scene as IngameScene;

			// When connected, time keeps running and the scene stays visible. _virtual_pad_event
			// is then never stored, so the later calls that check it do nothing.
			if (!Hub.net_socket_client.is_connected) {
				// 非接続の場合、ゲームを止めてUIも閉じる
				Time.timeScale = 0;
				Hub.game_world.camera_handler.ScreenBlur(false);
				Hub.game_world.camera_handler.SetPause(true);
				inst._virtual_pad_event = virtual_pad_event;
				if (inst._virtual_pad_event != null) {
					inst._virtual_pad_event(false);
				}
				if (ingame != null) {
					ingame.gameObject.SetActive(false);
				}
				Hub.in_game_hud.parent_object.SetActive(false);
				Hub.in_game_hud.parent_object2.SetActive(false);
			}

			if (ingame != null) {
				// ゲーム中
				inst._goto_hero_select.SetActive(false);
				inst._goto_town.SetActive(true);
			} else {
				// 非インゲーム(ロード中など)
				inst._goto_hero_select.SetActive(true);
				inst._goto_town.SetActive(false);
			}

			inst._is_escape_continue_apply = true;
			inst._escape_manager = EscapeManager.instance;
			inst._escape_manager.Push(inst.EscapeContinue);

			// ボスゲージ/残りミッションの非表示処理を行う
			inst._btn_view_event = btn_view_event;
			if (inst._btn_view_event != null) {
				inst._btn_view_event(false);
			}
		}
		//-------------------------------------------------
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		private void Update()
		{
		}
		//-------------------------------------------------
		private void RunContinue()
		{
			var ingame = Hub.scene_mgr.current_scene as IngameScene;
			if (ingame != null) {
				// SetControlType is skipped in kArena3vs3 mode, but the scene object is
				// reactivated in every mode.
				if (Hub.game_world.game_mode != GameMode.kArena3vs3) {
					ingame.SetControlType();
				}
				ingame.gameObject.SetActive(true);
			}

			// Time scale goes back to 1 even when Open left it untouched.
			Time.timeScale = 1;
			Hub.game_world.camera_handler.SetPause(false);

			// Destroy takes effect after the current frame's update, so the callbacks and HUD
			// restores below still run.
			Destroy(gameObject);
			if (_virtual_pad_event != null) {
				_virtual_pad_event(true);
			}
			if (_btn_view_event != null) {
				_btn_view_event(true);
			}
			Hub.in_game_hud.parent_object.SetActive(true);
			Hub.in_game_hud.parent_object2.SetActive(true);
		}
		private void EscapeContinue()
		{
			// エスケープの処理を上書きしたため二重に発生しないようにする
			_is_escape_continue_apply = false;
			RunContinue();
		}
		public void OnClickContinue()
		{
			if (_is_escape_continue_apply) {
				EscapeManager.instance.Run();
				return;
			}
			RunContinue();
		}
		//--------------------------------------------------
		public void OnClickGotoHeroSelect()
		{
			// Unlike Continue, this path neither reactivates the in-game scene object nor destroys
			// the popup before changing scenes.
			Time.timeScale = 1;
			if (_virtual_pad_event != null) {
				_virtual_pad_event(true);
			}
			if (_btn_view_event != null) {
				_btn_view_event(true);
			}
			Hub.in_game_hud.parent_object.SetActive(true);
			Hub.in_game_hud.parent_object2.SetActive(true);
			Hub.game_world.camera_handler.SetPause(false);

			//---------------------------------
			// ApplicationPause処理内で置き換わるので、その前に破棄する
			Hub.client_keep_alive.StopKeepAlive();
			Hub.sound_mgr.AllStopSound();
			Hub.game_world.DestroyHeroSkin();
			Hub.game_world.ReleaseAll();
			Hub.scene_mgr.ChangeScene(SceneIndex.kHeroSelect);
		}
		//--------------------------------------------------
		public void OnClickTown()
		{
			Time.timeScale = 1;
			Hub.game_world.camera_handler.SetPause(false);
			if (_virtual_pad_event != null) {
				_virtual_pad_event(true);
			}
			if (_btn_view_event != null) {
				_btn_view_event(true);
			}

			// Repeat battle is switched off, and a connected client sends Leaved, before GoToTown
			// runs.
			Hub.game_world.is_repeat_battle = false;
			if (Hub.net_socket_client.is_connected) {
				// オンライン中
				Hub.net_socket_client.Leaved();
			}
			Hub.game_world.GoToTown();
			Hub.in_game_hud.parent_object.SetActive(true);
			Hub.in_game_hud.parent_object2.SetActive(true);

			Destroy(gameObject);	// 遷移のために導入された仕組みなので事前に破棄
		}
		//--------------------------------------------------
		public void OnClickOption()
		{
			var scene = Hub.scene_mgr.current_scene;

			OptionConsolePopup.Open(false);
		}
		//--------------------------------------------------
		public void OnClickQuit()
		{
			// Application.Quit is ignored in the editor, so there only the analytics event takes
			// effect.
			Hub.game_proxy.Analytics_Event_GameEnd();

			Application.Quit();
		}
		//-------------------------------------------------
		private void OnDestroy()
		{
			if (_is_escape_continue_apply) {
				EscapeManager.instance.Pop();
			}
			// The post effect is closed whether or not the escape entry still had to be popped.
			Hub.game_world.camera_handler.ClosedPostEffect();
		}
	}
}
