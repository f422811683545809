/*
 * Drives the title and login screen. A per-frame check moves from the title step to a delayed
 * version-check step, which then shows the start console. A Steam login or start click asks the
 * game proxy for a maintenance check, and replies come back through ProcessReceivedMessage, which
 * chains maintenance check, editor login, account info and a timed switch to the hero-select
 * scene. A separate server-list path fetches, sorts and shows servers, picks a server, and
 * health-checks it before the same maintenance check. The scene attaches itself as a stub in Start
 * and detaches in OnDestroy, so replies reach it only while it exists.
 */
using AssetBundles;
using TorsaLio.CalraroPlugin;
using TorsaLio.GameServer;
using DG.Tweening;
using ExcelSheetData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class LoginScene : BaseScene, GameServer.Stub
	{
		public GameObject _account_link;

		public GameObject _ui_object;

		public GameObject _wifi_object;

		public GameObject _3g4g_object;

		public GameObject _input_id_obj;

		public InputField _input_id;

		public Text _copy_right;

		public Text _version_text;

		public GameObject _edit_login;

		public GameObject _edit_login_button;

		public GameObject _touch_to_play;

		public GameObject _start_console;

		public GameObject _sub_title_kr;

		public GameObject _sub_title_en;

		public GameObject _sub_title_ta;

		[Header("Select Server")]
		public GameObject _select_server;

		public GameObject _select_server_root;

		public ServerListItem _select_server_item;

		[Header("Server List")]
		public GameObject _server_list_root;

		public Transform _server_list_content;

		public GameObject _server_list_item_prefab;

		[Header("Find Server List")]
		public GameObject _find_server_list_root;

		public Transform _find_server_list_content;

		public GameObject _find_server_list_item_prefab;

		public GameObject _find_server_list_empty;

		[Header("Touch Login Time")]
		public float _touch_to_play_active_time;

		[Header("Login After Animation")]
		public Animation _login_after_animation;

		[Header("SaveClientData")]
		public GameServer.SaveClientData _save_client_data;

		[Header("SteamTest")]
		public Text _steam_text;

		public float _login_after_animation_time = 1f;

		/// <summary>
		/// Current phase of the title flow; Update acts only while it is kTitle, and ChangeStep
		/// moves it forward so the version check starts once.
		/// </summary>
		private Step _step;

		/// <summary>
		/// Latest API server list, read by ApplyServerList and ApplyFindServerList, so those must
		/// not run before a successful fetch; ProcessReceivedMessage also checks it for the
		/// single-server case.
		/// </summary>
		private ServerListInfo _server_list_info;

		/// <summary>
		/// Holds the userName that EditorLogin sends once the maintenance check passes; set by the
		/// Steam click handlers or by a successful ActionLoginWithUI.
		/// </summary>
		private LoginInfo _login_info;

		private LoginInfo _cs_login_info;

		public void OnClickEditorLogin()
		{
			// Reads the publishing company and discards the value; the click has no other effect.
			_ = Hub.publishing_company;
		}

		public void OnClickCSLogin()
		{
		}

		public void OnClickLoginCalraro()
		{
		}

		public void OnClickSteamLogin()
		{
			// Both Steam buttons behave the same: store the typed id as the user name, then start
			// the maintenance check whose reply leads to EditorLogin.
			_login_info = new LoginInfo();
			_login_info.userName = _input_id.text;
			Hub.game_proxy.CheckMaintenance();
		}

		public void OnClickSteamStart()
		{
			_login_info = new LoginInfo();
			_login_info.userName = _input_id.text;
			Hub.game_proxy.CheckMaintenance();
		}

		public void OnClickSteamOption()
		{
			OptionConsolePopup.Open(true);
		}

		public void OnClickSteamExit()
		{
			QuitApplicaion();
		}

		public void OnClickResetSaveData()
		{
			// Nothing happens without Steam, since every file name below is keyed by the Steam ID.
			if (SteamManager.Initialized)
			{
				string heroItemKey = "heroItemCheck";
				string heroStoreKey = "hero_store_check";
				// For a Steam ID of 76 this gives "76_user_data.sav".
				string userDataFile = ((long)Steamworks.SteamUser.GetSteamID().m_SteamID).ToString() + "_user_data.sav";
				long steamId = (long)Steamworks.SteamUser.GetSteamID().m_SteamID;
				string[] saveFiles = new string[6];
				string[] heroItemFiles = new string[6];
				string[] heroStoreFiles = new string[6];
				// Six slots numbered 1000 to 6000; index 2 gives slot 3000 and
				// "<steamId>_3000.sav", with the hero item and hero store names prefixed by their
				// key string's hash code.
				for (int i = 0; i < 6; i++)
				{
					int slot = 1000 * (i + 1);
					saveFiles[i] = steamId.ToString() + "_" + slot.ToString() + ".sav";
					heroItemFiles[i] = $"{heroItemKey.GetHashCode()}_{steamId}_{slot}.sav";
					heroStoreFiles[i] = $"{heroStoreKey.GetHashCode()}_{steamId}_{slot}.sav";
				}
				string[] optionFiles = new string[5]
				{
					"auto_play.sav",
					"disassemble_item_filter.sav",
					"game_option.sav",
					"language_type.sav",
					"sell_item_filter.sav"
				};
				// Only the user file and slot saves that read back non-empty are sent as contents;
				// keys are file names, so each appears once.
				Dictionary<string, string> saveData = new Dictionary<string, string>();
				string userData = UtilityFile.ReadStringFromFile(userDataFile, "", true);
				if (!string.IsNullOrEmpty(userData))
				{
					saveData.Add(userDataFile, userData);
				}
				string[] saveContents = new string[6];
				for (int j = 0; j < 6; j++)
				{
					saveContents[j] = UtilityFile.ReadStringFromFile(saveFiles[j], "", true);
					if (!string.IsNullOrEmpty(saveContents[j]))
					{
						saveData.Add(saveFiles[j], saveContents[j]);
					}
				}
				// The name list holds all 24 candidate files (1 user, 6 slot, 6 hero item, 6 hero
				// store, 5 option) whether or not they exist; both collections go to
				// SaveClientData.Send.
				List<string> fileNames = new List<string>();
				fileNames.Add(userDataFile);
				for (int k = 0; k < 6; k++)
				{
					fileNames.Add(saveFiles[k]);
				}
				for (int l = 0; l < heroItemFiles.Length; l++)
				{
					fileNames.Add(heroItemFiles[l]);
				}
				for (int m = 0; m < heroStoreFiles.Length; m++)
				{
					fileNames.Add(heroStoreFiles[m]);
				}
				for (int n = 0; n < optionFiles.Length; n++)
				{
					fileNames.Add(optionFiles[n]);
				}
				_save_client_data.Send(saveData, fileNames);
			}
		}

		private void OpenQuitPopup()
		{
			GeneralPopup.Open(Hub.GetLang(GlobalText.kQuitMsg), Hub.GetLang(GlobalText.kYes), Hub.GetLang(GlobalText.kNo), QuitApplicaion, QuitCancel, 0f);
		}

		/// <summary>
		/// Serves as both the exit button handler and the Yes action of the quit popup.
		/// </summary>
		private void QuitApplicaion()
		{
			Hub.game_proxy.Analytics_Event_GameEnd();
			Application.Quit();
		}

		private void QuitCancel()
		{
		}

		/// <summary>
		/// Plugin login callback: on success the result replaces _login_info and the server list is
		/// fetched; on failure the touch-to-play prompt is shown again.
		/// </summary>
		private void ActionLoginWithUI(LoginInfo login_info)
		{
			AdjustManager.instance.SendTracking(AdjustManager.TrackingType.Complete_Signing_Terms);
			if (login_info.isSuccess)
			{
				_login_info = login_info;
				_account_link.SetActive(value: true);
				CalraroPluginManager.instance.GetServerList(ActionGetServerList);
			}
			else
			{
				_touch_to_play.SetActive(value: true);
			}
		}

		private void ActionGetServerList(ServerListInfo server_list_info)
		{
			// A failed fetch is ignored and the screen stays as it was.
			if (server_list_info.isSuccess)
			{
				Debug.InitLogFile();
				_server_list_info = server_list_info;
				// Sorting puts higher role first, then higher best, before the list goes to
				// ServerListManager.
				_server_list_info.serverlist.Sort(new SortServerList());
				ServerListManager.instance.SetAPIServerList(_server_list_info);
				// With more than one server the last-connected id decides the selection; otherwise
				// selection is skipped and OnClickGameStart runs with the current SelectServer.
				if (_server_list_info.serverlist.Count > 1)
				{
					CalraroPluginManager.instance.GetLastConnectedServerId(ActionGetLastConnectedServerId);
				}
				else
				{
					OnClickGameStart();
				}
			}
		}

		private void ActionGetLastConnectedServerId(string result)
		{
			ServerListManager.instance.SetLastConnectedServerId(result);
			ServerList lastServer = ServerListManager.instance.GetLastConnectedServer();
			// A change server overrides the last-connected one; if neither applies the recommended
			// server is used, and if that is null too SelectServer keeps its prior value.
			ServerList changeServer = ServerListManager.instance.GetChangeServer();
			if (changeServer != null)
			{
				lastServer = null;
			}
			if (lastServer == null)
			{
				ServerList recommendationServer = ServerListManager.instance.GetRecommendationServer();
				if (changeServer != null)
				{
					recommendationServer = changeServer;
				}
				if (recommendationServer != null)
				{
					Hub.instance.SelectServer = recommendationServer;
				}
			}
			else
			{
				Hub.instance.SelectServer = lastServer;
			}
			// Hides the login prompts and shows the chosen server panel.
			_edit_login.SetActive(value: false);
			_touch_to_play.SetActive(value: false);
			ApplySelectServerUI();
			_select_server.SetActive(value: true);
		}

		/// <summary>
		/// Unlike ActionGetServerList, this stores the list without sorting and rebuilds the
		/// selected-server panel and both list views.
		/// </summary>
		private void ActionRefreshServerList(ServerListInfo server_list_info)
		{
			if (server_list_info.isSuccess)
			{
				_server_list_info = server_list_info;
				ApplySelectServerUI();
				ApplyServerList(is_refresh: true);
				ApplyFindServerList(is_refresh: true);
			}
		}

		public void ApplySelectServerUI()
		{
			_select_server_item.ServerList = Hub.instance.SelectServer;
			_select_server_item.order = Hub.instance.SelectServerOrder;
			_select_server_item.ApplyUI();
		}

		/// <summary>
		/// With is_refresh true, all rows are destroyed and one row per server is built in list
		/// order, with order set to its index; with false, existing rows only redraw from their
		/// current data.
		/// </summary>
		public void ApplyServerList(bool is_refresh)
		{
			if (is_refresh)
			{
				for (int i = 0; i < _server_list_content.childCount; i++)
				{
					// Unity's Destroy is deferred to frame end, so childCount stays stable during
					// this loop and the old rows linger until then.
					UnityEngine.Object.Destroy(_server_list_content.GetChild(i).gameObject);
				}
				for (int j = 0; j < _server_list_info.serverlist.Count; j++)
				{
					GameObject itemObject = UnityEngine.Object.Instantiate(_server_list_item_prefab);
					itemObject.transform.SetParent(_server_list_content, worldPositionStays: false);
					ServerListItem item = itemObject.GetComponent<ServerListItem>();
					item.ServerList = _server_list_info.serverlist[j];
					item.order = j;
					item.ApplyUI();
					itemObject.SetActive(value: true);
				}
			}
			else
			{
				for (int k = 0; k < _server_list_content.childCount; k++)
				{
					_server_list_content.GetChild(k).gameObject.GetComponent<ServerListItem>().ApplyUI();
				}
			}
		}

		/// <summary>
		/// Like ApplyServerList, but only servers whose role is 1 get a row and no order is set;
		/// the empty marker shows when none match.
		/// </summary>
		public void ApplyFindServerList(bool is_refresh)
		{
			if (is_refresh)
			{
				for (int i = 0; i < _find_server_list_content.childCount; i++)
				{
					UnityEngine.Object.Destroy(_find_server_list_content.GetChild(i).gameObject);
				}
				int count = 0;
				for (int j = 0; j < _server_list_info.serverlist.Count; j++)
				{
					if (_server_list_info.serverlist[j].role == 1)
					{
						GameObject itemObject = UnityEngine.Object.Instantiate(_find_server_list_item_prefab);
						itemObject.transform.SetParent(_find_server_list_content, worldPositionStays: false);
						ServerListItem item = itemObject.GetComponent<ServerListItem>();
						item.ServerList = _server_list_info.serverlist[j];
						item.ApplyUI();
						itemObject.SetActive(value: true);
						count++;
					}
				}
				// The local count, not childCount, decides the empty marker, because rows being
				// destroyed still count as children this frame.
				if (count == 0)
				{
					_find_server_list_empty.SetActive(value: true);
				}
				else
				{
					_find_server_list_empty.SetActive(value: false);
				}
			}
			else
			{
				for (int k = 0; k < _find_server_list_content.childCount; k++)
				{
					_find_server_list_content.GetChild(k).gameObject.GetComponent<ServerListItem>().ApplyUI();
				}
			}
		}

		public void OnClickRefreshServerList()
		{
		}

		/// <summary>
		/// The full list and the selected-server panel swap visibility; closing swaps them back.
		/// </summary>
		public void OnClickOpenServerList()
		{
			ApplyServerList(is_refresh: true);
			_server_list_root.SetActive(value: true);
			_select_server_root.SetActive(value: false);
		}

		public void OnClickCloseServerList()
		{
			_server_list_root.SetActive(value: false);
			_select_server_root.SetActive(value: true);
		}

		/// <summary>
		/// Hides both other panels so only the filtered list is visible.
		/// </summary>
		public void OnClickOpenFindServerList()
		{
			_server_list_root.SetActive(value: false);
			_select_server_root.SetActive(value: false);
			ApplyFindServerList(is_refresh: true);
			_find_server_list_root.SetActive(value: true);
		}

		public void OnClickCloseFindServerList()
		{
			_find_server_list_root.SetActive(value: false);
			_select_server_root.SetActive(value: true);
		}

		/// <summary>
		/// Shows the network loading indicator, then health-checks the selected server, so
		/// SelectServer must already be set.
		/// </summary>
		public void OnClickGameStart()
		{
			Hub.instance.GetNetLoading().SetActive(value: true);
			CalraroPluginManager.instance.GetHealthCheckServer(Hub.instance.SelectServer.id, ActionGetHealthCheckServer);
		}

		private void ActionGetHealthCheckServer(HealthCheckServerInfo health_check_server_info)
		{
			// A healthy server continues to the maintenance check; otherwise the error popup quits
			// the app when dismissed and the loading indicator is hidden.
			if (health_check_server_info.isSuccess)
			{
				Hub.game_proxy.CheckMaintenance();
			}
			else
			{
				NoticePopup.OpenError(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), health_check_server_info.error, delegate
				{
					Application.Quit();
				});
				Hub.instance.GetNetLoading().SetActive(value: false);
			}
		}

		public void OnClickShowLinking()
		{
			CalraroPluginManager.instance.ShowLinking();
		}

		/// <summary>
		/// Shared by all three login replies: applies server time and client config (HTTP retry,
		/// keep-alive, ping grade, chat), then requests account info, whose reply the
		/// kGetAccountInfo case handles.
		/// </summary>
		private void ReceiveLogin(ResponseMessage msg)
		{
			Utill.SetServerTime(msg.cmd_result.server_time, msg.cmd_result.gmt);
			Hub.user._ds_user_name = msg.cmd_result.ds_user_name;
			CalraroPluginManager.instance.SetCheckContainBannedWordAtClient(msg.cmd_result.client_config.is_check_contain_banned_word_at_client);
			Hub.game_proxy.SetHttpRetryOption(msg.cmd_result.client_config.client_web_timeout_second, msg.cmd_result.client_config.client_web_retry_count);
			Hub.game_proxy.GetAccountInfo();
			Hub.client_keep_alive.SetKeepAlive(msg.cmd_result.client_config.keep_alive_repeating_second);
			Hub.client_keep_alive.StartKeepAlive();
			Hub.net_socket_client.SetPingGrade(msg.cmd_result.client_config.ping_grade);
			PelneRelChatting.instance.Init(msg.cmd_result.client_config.chatting_channel_prefix, msg.cmd_result.client_config.channel_chatting_history_max);
		}

		/// <summary>
		/// Returns true when the message was handled here; the maintenance case breaks out and
		/// returns false, as does any unlisted rmi id.
		/// </summary>
		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			// Any error shows a popup and counts as handled; with exactly one server the touch
			// prompt is shown again, since that path skipped server selection.
			if (msg.error_code != 0)
			{
				if (_server_list_info != null && _server_list_info.serverlist != null && _server_list_info.serverlist.Count == 1)
				{
					_touch_to_play.SetActive(value: true);
				}
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null as Action);
				return true;
			}
			switch (msg.rmi_id)
			{
			case RmiID.kCheckMaintenance:
				Utill.SetServerTime(msg.cmd_result.server_time, msg.cmd_result.gmt);
				if (msg.cmd_result.server_maintenance.is_under_maintenance)
				{
					string notice = LanguageManager.instance.GetSystemLang(SystemLangKey.kServerCheck);
					// A remaining time of 60 or more gets a formatted duration in the notice;
					// below 60 the plain notice is used.
					if (msg.cmd_result.server_maintenance.expected_remaining_maintenance_time >= 60)
					{
						notice = string.Format(LanguageManager.instance.GetSystemLang(SystemLangKey.kServerCheckTime), Utill.ConvertServerMaintenanceTimeString(msg.cmd_result.server_maintenance.expected_remaining_maintenance_time));
					}
					Hub.instance.GetNetLoading().SetActive(value: false);
					SystemPopup.Open(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), notice, delegate
					{
						Application.Quit();
					});
				}
				else
				{
					// No maintenance: log in with the stored user name, so _login_info must be set
					// by this point.
					Hub.game_proxy.EditorLogin(_login_info.userName);
				}
				break;
			case RmiID.kEditorLogin:
				// Saves the typed id so Start can refill the input field next time.
				PlayerPrefs.SetString("id", _input_id.text);
				ReceiveLogin(msg);
				return true;
			case RmiID.kCSLogin:
				ReceiveLogin(msg);
				return true;
			case RmiID.kLogin:
				ReceiveLogin(msg);
				return true;
			case RmiID.kGetAccountInfo:
				Hub.game_proxy.Analytics_Event_GameStart();
				// Copies the hero list into the user object before SetUserInfo so the stored user
				// includes it.
				msg.cmd_result.user.simple_heroes = msg.cmd_result.hero_list;
				Hub.user.SetUserInfo(msg.cmd_result.user, false);
				SceneManager.instance.header_ui.UpdateMoney();
				_login_after_animation.Play();
				Hub.main_camera.backgroundColor = Color.white;
				// The scene change waits _login_after_animation_time seconds while the animation
				// plays; Invoke finds the method by name, so renaming ChangeHeroSelectScene breaks
				// this call.
				Invoke("ChangeHeroSelectScene", _login_after_animation_time);
				return true;
			}
			return false;
		}

		private void ChangeHeroSelectScene()
		{
			// Clears the linking callback before leaving, since ActionOnLinkingMove uses objects
			// of this scene.
			CalraroPluginManager.instance.SetCallbackOnLinkingMove(null);
			Hub.scene_mgr.ChangeScene(SceneIndex.kHeroSelect);
			CalraroPluginManager.instance.OpenIntro();
		}

		/// <summary>
		/// Exactly one subtitle ends up active; any language other than Korean or Thai falls back
		/// to English.
		/// </summary>
		public void RefreshLanguage()
		{
			_sub_title_kr.SetActive(value: false);
			_sub_title_ta.SetActive(value: false);
			_sub_title_en.SetActive(value: false);
			if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kKor)
			{
				_sub_title_kr.SetActive(value: true);
			}
			else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kThai)
			{
				_sub_title_ta.SetActive(value: true);
			}
			else if (LanguageManager.instance.GetCurrentLanguage() == LanguageType.kEng)
			{
				_sub_title_en.SetActive(value: true);
			}
			else
			{
				_sub_title_en.SetActive(value: true);
			}
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
		}

		private void Start()
		{
			// Resets the UI to the title state, attaches as a stub, restores the saved id and
			// builds the version label, then either blocks with a quit popup when Steam is not
			// initialized or fills the Steam info text.
			PatchStart._scene_index = SceneIndex.kNone;
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
			_account_link.SetActive(value: false);
			_edit_login.SetActive(value: false);
			_touch_to_play.SetActive(value: false);
			RefreshLanguage();
			_select_server.SetActive(value: false);
			_step = Step.kTitle;
			// Attaching here routes proxy replies to ProcessReceivedMessage; OnDestroy detaches
			// it.
			Hub.game_proxy.AttachStub(this);
			if (PlayerPrefs.HasKey("id"))
			{
				_input_id.text = PlayerPrefs.GetString("id");
			}
			CalraroPluginManager.instance._max_level = 0;
			MakeVersion();
			_3g4g_object.SetActive(value: false);
			_wifi_object.SetActive(value: false);
			PelneRelChatting.instance.ChatLeaveGuildChannel();
			CalraroPluginManager.instance.SetCallbackOnLinkingMove(ActionOnLinkingMove);
			if (!SteamManager.Initialized)
			{
				SystemPopup.Open(LanguageManager.instance.GetSystemLang(SystemLangKey.kNotice), Hub.GetLang(GlobalText.kSteamInitFailed), delegate
				{
					Application.Quit();
				});
			}
			else
			{
				string info = $"SteamID = {Steamworks.SteamUser.GetSteamID()} \n";
				info += $"SteamGameLanguage = {Steamworks.SteamApps.GetCurrentGameLanguage()} \n";
				info += $"APP Check = {Steamworks.SteamApps.BIsAppInstalled(new Steamworks.AppId_t(0u))} \n";
				info += $"Dlc Check = {Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(0u))} \n";
				info += $"Name = {Steamworks.SteamFriends.GetPersonaName()} \n";
				info += $"Dlc Count = {Steamworks.SteamApps.GetDLCCount()} \n";
				info += $"[1] Path = {Application.dataPath} \n";
				info += $"[2] DLC Path = {UtilityFile.DlcForDocumentsFile("Design.ini")} \n";
				info += $"[3] DLC Flag = {UtilityFile.DlcExists("Design.ini")} \n";
				info += $"[4] Save File = {UtilityFile.PathForDocumentsFile("111.sav")} \n";
				GameServer.Version version = new GameServer.Version();
				// The DLC version lines are added only when that file exists.
				if (UtilityFile.DlcExists("dlc_sorceress.sav"))
				{
					version = JsonFx.Json.JsonReader.Deserialize<GameServer.Version>(UtilityFile.DlcReadStringFromFile("dlc_sorceress.sav", false, ""));
					info += $"Dlc Client Version = {version._build_version} \n";
					info += $"Dlc Patch Version = {version._patch_version} \n";
				}
				_steam_text.text = info;
			}
		}

		/// <summary>
		/// Returns from server selection to the touch prompt when the plugin reports a linking
		/// move.
		/// </summary>
		private void ActionOnLinkingMove()
		{
			_select_server.SetActive(value: false);
			_find_server_list_root.SetActive(value: false);
			_touch_to_play.SetActive(value: true);
		}

		/// <summary>
		/// Builds "ver.&lt;build&gt;.&lt;patch&gt;" with the patch padded to three digits, so build
		/// 2 and patch 7 give "ver.2.007"; a trailing dot marks a CDN test client, and only the
		/// three listed publishers get a coloured tag.
		/// </summary>
		private void MakeVersion()
		{
			Hub._os_version_text = SystemInfo.operatingSystem;
			Hub.market_version = Application.version;
			Hub._version_text = string.Format("ver.{0}.{1}", Hub.client_build_version, Hub.client_patch_version.ToString("D3"));
			_version_text.text = Hub._version_text;
			if (Hub.is_client_cdn_test)
			{
				_version_text.text += ".";
			}
			switch (Hub.instance._publishing_company)
			{
			case Hub.PublishingCompany.kDEV:
				_version_text.text += " <color=#FF8000FF>[DEV Build]</color>";
				break;
			case Hub.PublishingCompany.kLORLELIX:
				_version_text.text += " <color=#FF8000FF>[LORLELIX Build]</color>";
				break;
			case Hub.PublishingCompany.kQA:
				_version_text.text += " <color=#FF8000FF>[QA Build]</color>";
				break;
			}
		}

		private void Update()
		{
			// Starts the version check on the first frame the UI object is active; ChangeStep
			// changes _step, so this fires once.
			if (_step == Step.kTitle && _ui_object.activeInHierarchy)
			{
				ChangeStep(Step.kVersionCheck);
			}
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		public string CheckCheatProcess()
		{
			return string.Empty;
		}

		/// <summary>
		/// kVersionCheck waits _touch_to_play_active_time seconds, then EndVersionCheck moves to
		/// KLogin and shows the start console; a non-empty CheckCheatProcess result instead shows a
		/// quit popup and parks in KFindCheatApp. Other steps do nothing.
		/// </summary>
		private void ChangeStep(Step new_step)
		{
			switch (new_step)
			{
			case Step.kVersionCheck:
			{
				_step = Step.kVersionCheck;
				string cheatProcess = CheckCheatProcess();
				if (string.IsNullOrEmpty(cheatProcess))
				{
					Invoke("EndVersionCheck", _touch_to_play_active_time);
				}
				else
				{
					GeneralPopup.Open(string.Format(Hub.GetLang(GlobalText.kWarningCheatApp), cheatProcess), LanguageManager.instance.GetSystemLang(SystemLangKey.kQuit), delegate
					{
						Application.Quit();
					}, 0f);
					_step = Step.KFindCheatApp;
				}
				break;
			}
			case Step.KLogin:
				_start_console.SetActive(value: true);
				break;
			}
		}

		private void EndVersionCheck()
		{
			ChangeStep(Step.KLogin);
		}

		/// <summary>
		/// Orders servers by role descending, then best descending; role 2 comes before role 1, and
		/// with equal roles best 1 comes before 0. Ties return 0, and List.Sort does not keep their
		/// original order.
		/// </summary>
		private class SortServerList : IComparer, IComparer<ServerList>
		{
			public int Compare(ServerList x, ServerList y)
			{
				if (x.role > y.role)
				{
					return -1;
				}
				if (x.role < y.role)
				{
					return 1;
				}
				if (x.best > y.best)
				{
					return -1;
				}
				if (x.best < y.best)
				{
					return 1;
				}
				return 0;
			}

			/// <summary>
			/// The non-generic overload casts both arguments, so anything other than a ServerList
			/// throws InvalidCastException.
			/// </summary>
			public int Compare(object x, object y)
			{
				return Compare((ServerList)x, (ServerList)y);
			}
		}

		/// <summary>
		/// Steps of the title flow; Start sets kTitle.
		/// </summary>
		public enum Step
		{
			kTitle,
			kVersionCheck,
			KLogin,
			KFindCheatApp
		}
	}
}
