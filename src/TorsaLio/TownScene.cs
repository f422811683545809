/*
 * Runs the town hub screen. Start registers the scene with Hub.game_proxy as a receiver of server
 * replies, hooks up the virtual pad and asks the server for badge flags. Each frame, Update
 * refreshes guide marks, keyboard shortcuts, interface visibility and the mode badge. Buttons and
 * shortcut keys do one of three things: open a popup directly, play a push animation and enter a
 * mode half a second later, or send a server request. Replies to those requests reach
 * ProcessReceivedMessage, which updates the selected hero, sets badges, opens the matching popup
 * or changes scene. AttachStub in Start is paired with DetachStub in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using ExcelSheetData;

namespace TorsaLio
{
	/// <summary>
	/// Implements GameServer.Stub so the proxy can pass server replies to ProcessReceivedMessage
	/// once Start has attached this instance.
	/// </summary>
	public class TownScene : BaseScene, GameServer.Stub {
		[SerializeField]
		private Animation _main_menu_up_ani;

		[SerializeField]
		private Animation _side_menu_ani;

		[SerializeField]
		private SkeletonAnimation _challenge_map_skeleton_animation;

		[SerializeField]
		private SkeletonAnimation _world_skeleton_animation;

		[SerializeField]
		private VirtualPad _virtual_pad;

		[SerializeField]
		private GameObject _root_object;

		[SerializeField]
		private uTools.uTweenAlpha _alpha_tween;

		[SerializeField]
		private GameObject _new_inventory_item;

		[SerializeField]
		private GameObject _coupon_button;

		[SerializeField]
		private GameObject _cheat_button;

		[SerializeField]
		private GameObject _achievement_new_mark;

		[SerializeField]
		private GameObject _friend_new_mark;

		[SerializeField]
		private GameObject _attendance_new_mark;

		[SerializeField]
		private GameObject _event_attendance_new_mark;

		[SerializeField]
		private GameObject _skill_new_mark;

		[SerializeField]
		private GameObject _mode_new_mark;

		[SerializeField]
		private GameObject _guild_new_mark;

		[SerializeField]
		private GameObject _mission_achievement_new_mark;

		[SerializeField]
		private GameObject _smith_guide_mark;

		[SerializeField]
		private GameObject _pet_academy_guide_mark;

		[SerializeField]
		private GameObject _alchemy_guide_mark;

		[SerializeField]
		private GameObject _store_free_guide_mark;

		[SerializeField]
		private GameObject _notice_group_new_mark;

		[SerializeField]
		private GameObject _side_menu_on;

		[SerializeField]
		private GameObject _goto_arena_button;

		[SerializeField]
		private GameObject _event_shop;

		[SerializeField]
		private GameObject[] _event_shop_icon;

		[SerializeField]
		private GameObject _recommend_package;

		[SerializeField]
		private GameObject _challenge_button;

		[SerializeField]
		private GameObject _challenge_lock_image;

		[SerializeField]
		private GameObject _challenge_lock_tooltip;

		[SerializeField]
		private HotTimeUI _hot_time_ui;

		/// <summary>
		/// The default size is 8, but the inspector can change it. OnPadEvent repeats its tween
		/// step once for each entry.
		/// </summary>
		[SerializeField]
		private GameObject[] _menu_list = new GameObject[8];

		[SerializeField]
		private GameObject[] _menu_name = new GameObject[8];

		[SerializeField]
		private float _alpha = 0.5f;

		/// <summary>
		/// Length in seconds of the fade back after the pad is released. It is applied in
		/// DelayAlphaTween.
		/// </summary>
		[SerializeField]
		private float _duration = 2f;

		/// <summary>
		/// _from and _to are the start and end alpha of the fade applied while the pad is held.
		/// With the defaults, alpha goes from 1 to 0.3.
		/// </summary>
		[SerializeField]
		private float _from = 1f;

		[SerializeField]
		private float _to = 0.3f;

		/// <summary>
		/// Seconds DelayAlphaTween waits after the pad is released before it starts the fade back.
		/// </summary>
		[SerializeField]
		private float _delay_alpha_time = 0.1f;

		/// <summary>
		/// Label i shows the key bound in keycode slot i + 14. For example, label 0 shows slot 14
		/// and label 2 shows slot 16.
		/// </summary>
		[Header("SHORTCUT")]
		[SerializeField]
		private Text[] _shortcut_setting_text;

		/// <summary>
		/// Shows the key bound in keycode slot 6.
		/// </summary>
		[SerializeField]
		private Text _shortcut_skytower_text;

		/// <summary>
		/// Static, so the value outlives any one TownScene instance. It is set while the
		/// "icon_store" bundle loads and cleared when loading completes. While it is set,
		/// LoadBundleStore returns early, so repeated clicks cannot start a second load.
		/// </summary>
		public static bool _is_store_bundle_loading = false;

		public static bool _main_menu_open = false;

		/// <summary>
		/// Tracks whether the side menu is open. OnClickOpenSideMenu reads it to choose the open or
		/// close animation, then flips it.
		/// </summary>
		private bool _side_menu_open;

		/// <summary>
		/// The last Hub.game_world.visible_interface value that Update saw. Update compares against
		/// it every frame to detect changes, and OnFinishTween reads it to decide whether to hide
		/// the root.
		/// </summary>
		private bool _visible_interface;

		/// <summary>
		/// Cached in Awake and read by Skill_New_Check_1 and Mode_New_Check. Most other methods
		/// read Hub.user._selected_hero again at call time.
		/// </summary>
		private TorsaLio.UserData.Hero _hero;

		/// <summary>
		/// The first active event shortcut found by RefreshEventShopShortCut, or null if none is
		/// active. OnClickEventIcon does nothing while it is null.
		/// </summary>
		private event_shortcutData _event_short_data;

		public VirtualPad _virtualPad
		{
			get
			{
				return this._virtual_pad;
			}
		}

		private void Awake()
		{
			// Caching the hero in Awake means _hero is set before OnEnable, Start and the first
			// Update run.
			this._hero = Hub.user._selected_hero;
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(base.gameObject);
			// The stub must be attached before NewCheck below, so the kCheckNew reply is delivered
			// to this scene.
			Hub.game_proxy.AttachStub(this);
			this._cheat_button.SetActive(false);
			this._side_menu_open = false;
			this._virtual_pad.event_delegate = new VirtualPad.OnPadEvent(this.OnPadEvent);
			// The root stays hidden until Update sees visible_interface become true. Because
			// _visible_interface starts false, a true value on the first frame activates the root
			// right away.
			this._root_object.SetActive(false);
			// The reply arrives later as kCheckNew and sets all the badge marks.
			this.NewCheck();
			TorsaLio.UserData.Hero selected_hero = Hub.user._selected_hero;
			Hub.data_mgr.GetHeroData(selected_hero._data_id);
			Hub.game_world.is_repeat_battle = false;
			_hot_time_ui.gameObject.SetActive(false);
		}

		private IEnumerator CoroutineChatJoinChannel()
		{
			yield return new WaitForEndOfFrame();
			// Random.Range with int arguments excludes its upper bound, so the + 1 makes the
			// maximum reachable. For example, with ChattingStartChannelMax = 5 the channel is 1 to
			// 5.
			int id = UnityEngine.Random.Range(1, Hub.data_mgr.GetGlobalData().ChattingStartChannelMax + 1);
			PelneRelChatting.instance.ChatJoinChannel(id.ToString());
		}

		/// <summary>
		/// Waits two frames, then joins the guild chat channel, but only if the hero has guild
		/// info.
		/// </summary>
		private IEnumerator CoroutineGuildChatJoinChannel()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			if (Hub.user._selected_hero._my_guild_info != null)
			{
				PelneRelChatting.instance.ChatJoinGuildChannel(Hub.user._selected_hero._my_guild_info.guild_id);
			}
		}

		/// <summary>
		/// Public so other code can refresh the badges. Only the request is sent here; the marks
		/// change when ProcessReceivedMessage handles kCheckNew.
		/// </summary>
		public void NewCheck()
		{
			Hub.game_proxy.CheckNew();
		}

		/// <summary>
		/// Runs every time the object is enabled. The first time, this happens before Start, so
		/// Hub.user must already hold a selected hero.
		/// </summary>
		private void OnEnable()
		{
			this._challenge_button.SetActive(true);
			// The lock image is shown when the local raid stage list is empty and hidden when it
			// has any entry.
			if (TorsaLio.GameServer.LocalData.GetRaidStageList().Count > 0)
			{
				this._challenge_lock_image.SetActive(false);
			}
			else
			{
				this._challenge_lock_image.SetActive(true);
			}
			this._goto_arena_button.SetActive(Hub.user._selected_hero._is_opened_arena_mode);
			this.RefreshInventoryNewMark();
		}

		private void Update()
		{
			// Returns before any work when there is no user or hero, so the per-frame UI updates
			// below can assume both exist.
			if (Hub.user == null || Hub.user._selected_hero == null)
			{
				return;
			}
			this.UpdateGuideUI(this._smith_guide_mark, Hub.user._selected_hero.IsGuideSmithUI);
			this.UpdateGuideUI(this._pet_academy_guide_mark, Hub.user._selected_hero.IsGuidePetAcademyUI);
			this.UpdateGuideUI(this._alchemy_guide_mark, Hub.user._selected_hero.IsGuideAlchemyUI);
			this.UpdateShortCut();
			// Only a change from false to true activates the root here. A change to false just
			// records the new value, and OnFinishTween hides the root after the fade.
			if (Hub.game_world.visible_interface != this._visible_interface)
			{
				this._visible_interface = Hub.game_world.visible_interface;
				if (this._visible_interface)
				{
					this._root_object.SetActive(true);
				}
			}
			// Recomputed every frame, so the badge follows energy and chapter changes without a
			// server reply.
			this._mode_new_mark.SetActive(Mode_New_Check());
		}

		private void UpdateShortCut()
		{
			// Shortcut keys are ignored while the object at this path exists in the hierarchy. The
			// key labels below are still refreshed in that case.
			if (GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup/pop_option_console") == null)
			{
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.HeroChange)))
				{
					this.OnClickSideMenuChangeHero();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Achievement)))
				{
					this.OnClickAchivement();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.ItemCollection)))
				{
					this.OnClickItemCollection();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Raid)))
				{
					this.OnClickRaid();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Story)))
				{
					this.OnClickWorldMap();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Shop)))
				{
					this.OnClickShop();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Fashion)))
				{
					this.OnClickFashionStore();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Smith)))
				{
					this.OnClickSmithy();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Skill)))
				{
					this.OnClickSkill();
				}
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.HeroManager)))
				{
					this.OnClickEquipment();
				}
				// The Zoom binding calls OnClickSkyTower, which requests sky altar mode.
				if (Input.GetKeyDown(GameOptionManager.instance.GetKeyboardKeycode(GameOptionManager.KeyCodeIndex.Zoom)))
				{
					this.OnClickSkyTower();
				}
			}
			// The labels are rewritten every frame, so a rebound key shows immediately.
			// _keyboard_keycode must hold at least 14 plus the label count entries.
			GameOptionManager.KeyCodeData key_code_data = GameOptionManager.instance._option_data._key_code_data;
			for (int i = 0; i < this._shortcut_setting_text.Length; i++)
			{
				this._shortcut_setting_text[i].text = this.GetKeyboardKeycodeText(key_code_data._keyboard_keycode[i + 14]);
			}
			this._shortcut_skytower_text.text = this.GetKeyboardKeycodeText(key_code_data._keyboard_keycode[6]);
		}

		private string GetKeyboardKeycodeText(KeyCode keycode)
		{
			return GameOptionManager.instance.GetKeyboardKeycodeText(keycode);
		}

		/// <summary>
		/// Returns true only when at least one equipped skill has an empty rune slot (-1) and the
		/// inventory holds a usable rune. kRune items count only if an active skill is equipped,
		/// and kKingRune items only if a super skill is equipped. Example: one active skill with
		/// slots [5, -1] and one kRune in the inventory gives num = 1 and num2 = 1, so the result
		/// is true.
		/// </summary>
		private bool Skill_New_Check_1()
		{
			bool flag = false;
			bool flag2 = false;
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < this._hero._equip_skill_list.Length; i++)
			{
				if (this._hero._equip_skill_list[i] != null)
				{
					skillData skillData = Hub.data_mgr.GetSkillData(this._hero._equip_skill_list[i].data_id);
					if (skillData != null)
					{
						if (skillData.SkillType == SkillType.kActive)
						{
							flag = true;
						}
						if (skillData.SkillType == SkillType.kSuper)
						{
							flag2 = true;
						}
						List<int> rune_data_id_list = this._hero._equip_skill_list[i].rune_data_id_list;
						for (int j = 0; j < rune_data_id_list.Count; j++)
						{
							// Empty slots are counted across all equipped skills together, not per
							// skill type.
							if (rune_data_id_list[j] == -1)
							{
								num++;
							}
						}
					}
				}
			}
			foreach (KeyValuePair<long, TorsaLio.UserData.ConsumableItem> current in this._hero._consumable_item_inventory)
			{
				// The item data is used without a null check, so every consumable's data_id must
				// exist in the item table.
				itemData itemData = Hub.data_mgr.GetItemData(current.Value.data_id);
				if (flag && itemData.ItemType == ItemType.kRune)
				{
					num2++;
				}
				if (flag2 && itemData.ItemType == ItemType.kKingRune)
				{
					num2++;
				}
			}
			if (num > 0)
			{
				if (num2 > 0)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Walks every rune recipe and gathers its required materials into a list. Each recipe for
		/// which hero.GetItemCount returns more than zero raises num, and the result is true if num
		/// is above zero.
		/// </summary>
		private bool Skill_New_Check_2()
		{
			TorsaLio.UserData.Hero hero = Hub.user._selected_hero;
			Dictionary<int, item_runeData> item_rune_data = Hub.data_mgr.GetItemRuneData();
			List<item_make_material> list = new List<item_make_material>();
			int num = 0;
			using (Dictionary<int, item_runeData>.Enumerator enumerator = item_rune_data.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, item_runeData> current = enumerator.Current;
					Hub.data_mgr.GetItemData(current.Value.ItemID);
					for (int i = 0; i < current.Value.NeedsItemID.Length; i++)
					{
						// Slots with an id of zero or less are skipped. Num is read at the same
						// index as NeedsItemID.
						if (current.Value.NeedsItemID[i] > 0)
						{
							item_make_material item_make_material = new item_make_material();
							item_make_material.ItemID = current.Value.NeedsItemID[i];
							item_make_material.Num = current.Value.Num[i];
							list.Add(item_make_material);
						}
					}
					if (hero.GetItemCount(list) > 0)
					{
						num++;
					}
				}
			}
			if (num > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when any mode the hero's chapter has unlocked still has energy left. Example: at
		/// chapter 10 with RaidOpenChapter 5 and raid energy 0, the raid check fails; with
		/// ArenaOpenChapter 8 and 1vs1 energy 2, the result is true.
		/// </summary>
		private bool Mode_New_Check()
		{
			bool result = false;
			int chapter = Hub.user._selected_hero._chapter;
			if (chapter >= Hub.data_mgr.GetGlobalData().RaidOpenChapter && this._hero._raid_energy > 0)
			{
				result = true;
			}
			if (chapter >= Hub.data_mgr.GetGlobalData().ArenaOpenChapter)
			{
				if (this._hero._arena_1vs1_energy > 0)
				{
					result = true;
				}
				if (this._hero._arena_3vs3_energy > 0)
				{
					result = true;
				}
			}
			// Dungeon, sky altar, spirit island and world gate all test the same
			// _challenge_energy. Each of them differs only in its unlock chapter.
			if (chapter >= Hub.data_mgr.GetGlobalData().DungeonOpenChapter && this._hero._challenge_energy > 0)
			{
				result = true;
			}
			if (chapter >= Hub.data_mgr.GetGlobalData().SkyAltarOpenChapter && this._hero._challenge_energy > 0)
			{
				result = true;
			}
			if (chapter >= Hub.data_mgr.GetGlobalData().SpiritIslandOpenChapter && this._hero._challenge_energy > 0)
			{
				result = true;
			}
			if (chapter >= Hub.data_mgr.GetGlobalData().WorldGateOpenChapter && this._hero._challenge_energy > 0)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Calls SetActive only when the wanted state differs from activeSelf, because Update calls
		/// this every frame.
		/// </summary>
		private void UpdateGuideUI(GameObject guide_ui, bool is_guide)
		{
			if (is_guide)
			{
				if (!guide_ui.activeSelf)
				{
					guide_ui.SetActive(true);
					return;
				}
			}
			else if (guide_ui.activeSelf)
			{
				guide_ui.SetActive(false);
			}
		}

		/// <summary>
		/// Pairs with AttachStub in Start.
		/// </summary>
		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		private void OnAnimationComplete(Spine.TrackEntry track_entry)
		{
		}

		/// <summary>
		/// Plays the animation for the current state, then sets _side_menu_on to the new state and
		/// flips the flag.
		/// </summary>
		public void OnClickOpenSideMenu()
		{
			if (this._side_menu_open)
			{
				this._side_menu_ani.Play("side_menu_close");
			}
			else
			{
				this._side_menu_ani.Play("side_menu_open");
			}
			this._side_menu_on.SetActive(!this._side_menu_open);
			this._side_menu_open = !this._side_menu_open;
		}

		public void OnClickChallengeMap()
		{
			// Resets the skeleton to its setup pose, then plays the non-looping push animation on
			// track 0. PushChallengeMap waits 0.5 seconds before requesting the mode.
			this._challenge_map_skeleton_animation.skeleton.SetToSetupPose();
			this._challenge_map_skeleton_animation.state.SetAnimation(0, "2_push", false);
			base.StartCoroutine(this.PushChallengeMap());
		}

		public void OnClickSkyTower()
		{
			Hub.game_proxy.EnterSkyAltarMode();
		}

		/// <summary>
		/// With raid stages available, plays the push animation and changes to the raid scene 0.5
		/// seconds later. Otherwise it shows the lock tooltip and restarts its alpha tween from the
		/// start: Reset, then Play forward.
		/// </summary>
		public void OnClickRaid()
		{
			if (TorsaLio.GameServer.LocalData.GetRaidStageList().Count > 0)
			{
				this._challenge_map_skeleton_animation.skeleton.SetToSetupPose();
				this._challenge_map_skeleton_animation.state.SetAnimation(0, "2_push", false);
				base.StartCoroutine(this.PushRaid());
			}
			else
			{
				this._challenge_lock_tooltip.SetActive(true);
				this._challenge_lock_tooltip.GetComponent<uTools.uTweenAlpha>().Reset();
				this._challenge_lock_tooltip.GetComponent<uTools.uTweenAlpha>().Play(uTools.PlayDirection.Forward);
			}
		}

		private IEnumerator PushRaid()
		{
			yield return new WaitForSeconds(0.5f);
			Hub.scene_mgr.ChangeScene(SceneIndex.kRaid);
		}

		private IEnumerator PushChallengeMap()
		{
			yield return new WaitForSeconds(0.5f);
			Hub.game_proxy.EnterChallengeMode();
		}

		/// <summary>
		/// Same push-then-delay pattern as the challenge map, but on the world skeleton and
		/// entering story mode. The server reply, kEnterStoryMode, performs the scene change.
		/// </summary>
		public void OnClickWorldMap()
		{
			this._world_skeleton_animation.skeleton.SetToSetupPose();
			this._world_skeleton_animation.state.SetAnimation(0, "2_push", false);
			base.StartCoroutine(this.PushWorldMap());
		}

		private IEnumerator PushWorldMap()
		{
			yield return new WaitForSeconds(0.5f);
			Hub.game_proxy.EnterStoryMode();
		}

		public void OnClickEquipment()
		{
			EquipmentScenePopup.Open();
		}

		public void OnClickSkill()
		{
			SkillEquipScenePopup.Open();
		}

		public void OnClickSmithy()
		{
			SmithScenePopup.Open();
		}

		public void OnClickAlchemy()
		{
			AlchemyScenePopup.Open();
		}

		public void OnClickPetAcademy()
		{
			PetAcademyScenePopup.Open();
		}

		public void OnClickFashionStore()
		{
			Hub.game_proxy.EnterFashionStore();
		}

		public void OnClickFriend()
		{
			Hub.game_proxy.EnterFriend();
		}

		public void OnClickGuild()
		{
			Hub.game_proxy.EnterGuild();
		}

		public void OnClickItemCollection()
		{
			ItemCollectionScenePopup.Open();
		}

		/// <summary>
		/// Only the request is sent here. The achievement popup opens when the
		/// kRequestAchievementRecord reply arrives.
		/// </summary>
		public void OnClickAchivement()
		{
			Hub.game_proxy.RequestAchievementRecord();
		}

		public void OnClickShop()
		{
			ShopPopup.Open(0, null);
		}

		public void OnClickEventMission()
		{
			Hub.game_proxy.EnterMissionAchievement();
		}

		/// <summary>
		/// Acts on the shortcut type of the event chosen by RefreshEventShopShortCut. kShop opens
		/// the shop, kRaid follows the same unlock check and scene steps as OnClickGotoRaid, and
		/// any other type does nothing.
		/// </summary>
		public void OnClickEventIcon()
		{
			if (this._event_short_data != null)
			{
				switch (this._event_short_data.ShortCut)
				{
				case ShortCut.kShop:
					ShopPopup.Open(0, null);
					break;
				case ShortCut.kRaid:
					if (Hub.user._selected_hero._chapter >= Hub.data_mgr.GetGlobalData().RaidOpenChapter)
					{
						this.ResetCameraZoom();
						Hub.user._selected_hero._raid_group_id = 0;
						Hub.game_world.ReleaseAll();
						Hub.scene_mgr.AddScene(SceneIndex.kChallengeMap);
						Hub.scene_mgr.ChangeScene(SceneIndex.kRaid);
					}
					else
					{
						ToastPopup.Open(Hub.GetLang(GlobalText.kGuideOpenRaid));
					}
					break;
				}
			}
		}

		/// <summary>
		/// Requires the hero's chapter to reach RaidOpenChapter; otherwise it shows a toast. If
		/// unlocked, it resets the camera zoom, clears the raid group id and releases the world,
		/// then registers kChallengeMap with AddScene before changing to the raid scene.
		/// </summary>
		public void OnClickGotoRaid()
		{
			if (Hub.user._selected_hero._chapter >= Hub.data_mgr.GetGlobalData().RaidOpenChapter)
			{
				this.ResetCameraZoom();
				Hub.user._selected_hero._raid_group_id = 0;
				Hub.game_world.ReleaseAll();
				Hub.scene_mgr.AddScene(SceneIndex.kChallengeMap);
				Hub.scene_mgr.ChangeScene(SceneIndex.kRaid);
			}
			else
			{
				ToastPopup.Open(Hub.GetLang(GlobalText.kGuideOpenRaid));
			}
		}

		/// <summary>
		/// Same steps as OnClickGotoRaid, but it checks ArcadeOpenChapter, clears the arcade group
		/// id and changes to the arcade scene.
		/// </summary>
		public void OnClickGotoArcade()
        {
			if (Hub.user._selected_hero._chapter >= Hub.data_mgr.GetGlobalData().ArcadeOpenChapter)
			{
				this.ResetCameraZoom();
				Hub.user._selected_hero._arcade_group_id = 0;
				Hub.game_world.ReleaseAll();
				Hub.scene_mgr.AddScene(SceneIndex.kChallengeMap);
				Hub.scene_mgr.ChangeScene(SceneIndex.kArcade);
			}
			else
			{
				ToastPopup.Open(Hub.GetLang(GlobalText.kGuideOpenArcade));
			}
		}

		/// <summary>
		/// The scene change happens in the kRequestArena1vs1OpenTime reply, once the open times are
		/// stored.
		/// </summary>
		public void OnClickGotoArenaMain()
		{
			if (Hub.user._selected_hero._chapter >= Hub.data_mgr.GetGlobalData().ArenaOpenChapter)
			{
				Hub.game_proxy.RequestArena1vs1OpenTime();
			}
			else
			{
				ToastPopup.Open(Hub.GetLang(GlobalText.kGuideOpenArena));
			}
		}

		public void OnClickOption()
		{
		}

		public void OnClickEvent()
		{
			TorsaLio.CalraroPlugin.CalraroPluginManager.instance.OpenEvent();
		}

		public void OnClickGoogle()
		{
			NoticePopup.OpenError("공지", "[구글 컨텐츠]\n오픈 예정입니다", null);
		}

		public void OnClickMail()
		{
			Hub.game_proxy.GetMailList();
		}

		public void OnClickChat()
		{
			PelneRelChattingPopup.Open();
		}

		public void OnClickAttenDanceReward()
		{
			Hub.game_proxy.CheckAttendance();
		}

		public void OnClickEventAttendance()
		{
			this.LoadBundleStore();
		}

		/// <summary>
		/// The bundle loader receives this GameObject. OnLoadAssetBundleAllComplete is the handler
		/// that sends CheckEventAttendance and clears the flag, and until it runs, further calls
		/// return here.
		/// </summary>
		private void LoadBundleStore()
		{
			if (TownScene._is_store_bundle_loading)
			{
				return;
			}
			TownScene._is_store_bundle_loading = true;
			AssetBundles.PatchManager.instance.StartLoadAssetBundles(base.gameObject, new string[]
			{
				"icon_store"
			}, null, false);
		}

		/// <summary>
		/// download_count is not read. Completion alone triggers the event attendance request.
		/// </summary>
		private void OnLoadAssetBundleAllComplete(int download_count)
		{
			Hub.game_proxy.CheckEventAttendance();
			TownScene._is_store_bundle_loading = false;
		}

		public void OnClickShowAchievenmentMarket()
		{
			TorsaLio.CalraroPlugin.CalraroPluginManager.instance.ShowAchievenment();
		}

		public void OnClickCoupon()
		{
		}

		public void OnClickCheat()
		{
		}

		public void OnClickHelp()
		{
			HelperPopup.Open();
		}

		public void OnClickNotice()
		{
			TorsaLio.CalraroPlugin.CalraroPluginManager.instance.OpenNotice();
		}

		/// <summary>
		/// Stops keep-alive and sound and destroys the hero skin before releasing the world and
		/// switching to hero select. GotoHeroSelectYes runs the same steps.
		/// </summary>
		public void OnClickSideMenuChangeHero()
		{
			Hub.client_keep_alive.StopKeepAlive();
			Hub.sound_mgr.AllStopSound();
			Hub.game_world.DestroyHeroSkin();
			Hub.game_world.ReleaseAll();
			Hub.scene_mgr.ChangeScene(SceneIndex.kHeroSelect);
		}

		/// <summary>
		/// Passed as the callback to SelectHeroEnergySetPopup in the kGetAccountInfo reply.
		/// </summary>
		private void GotoHeroSelectYes()
		{
			Hub.client_keep_alive.StopKeepAlive();
			Hub.sound_mgr.AllStopSound();
			Hub.game_world.DestroyHeroSkin();
			Hub.game_world.ReleaseAll();
			Hub.scene_mgr.ChangeScene(SceneIndex.kHeroSelect);
		}

		private void GotoHeroSelectNo()
		{
		}

		/// <summary>
		/// Toggles the side menu and turns the virtual pad off. OptionPopupClose turns it back on.
		/// </summary>
		public void OnClickSideMenuOption()
		{
			this.OnClickOpenSideMenu();
			this._virtual_pad.Phase(false);
		}

		private void OptionPopupClose()
		{
			this._virtual_pad.Phase(true);
		}

		/// <summary>
		/// Hides the root only while the interface is flagged hidden. This is the counterpart to
		/// Update, which only ever shows the root.
		/// </summary>
		public void OnFinishTween()
		{
			if (!this._visible_interface)
			{
				this._root_object.SetActive(false);
			}
		}

		/// <summary>
		/// Forwards the stick direction to the game world. A zero vector means the pad was
		/// released, so the menus fade back after _delay_alpha_time. Any other direction snaps the
		/// tween from _from to _to with zero duration; with the defaults, alpha goes from 1 to 0.3
		/// at once.
		/// </summary>
		private void OnPadEvent(Vector2 dir)
		{
			Hub.game_world.joystick_dir = dir;
			if (dir.x == 0f && dir.y == 0f)
			{
				for (int i = 0; i < this._menu_list.Length; i++)
				{
					base.StartCoroutine(this.DelayAlphaTween());
				}
			}
			else
			{
				for (int i = 0; i < this._menu_list.Length; i++)
				{
					this._alpha_tween.duration = 0f;
					this._alpha_tween.from = this._from;
					this._alpha_tween.to = this._to;
					this._alpha_tween.Play(uTools.PlayDirection.Forward);
				}
			}
		}

		/// <summary>
		/// Restores the _duration that a non-zero pad event set to 0, then plays the tween in
		/// reverse toward _from.
		/// </summary>
		private IEnumerator DelayAlphaTween()
		{
			yield return new WaitForSeconds(this._delay_alpha_time);
			this._alpha_tween.duration = this._duration;
			this._alpha_tween.Play(uTools.PlayDirection.Reverse);
			yield break;
		}

		public void RefreshInventoryNewMark()
		{
			// The inventory mark is shown if the hero has either a new equipment item or a new pet
			// item.
			if (Hub.user._selected_hero.IsHaveNewEquipmentItem() || Hub.user._selected_hero.IsHaveNewPetItem())
			{
				this._new_inventory_item.SetActive(true);
			}
			else
			{
				this._new_inventory_item.SetActive(false);
			}
		}

		/// <summary>
		/// Picks the first event, in dictionary enumeration order, that has EventRelease equal to 1
		/// and is currently within its start and end time. It shows the icon whose index equals
		/// EventIconIDX and hides the others. If EventIconIDX is outside the array, the shop stays
		/// visible with every icon hidden. If no event matches, the shop is hidden and
		/// _event_short_data stays null.
		/// </summary>
		private void RefreshEventShopShortCut()
		{
			bool flag = false;
			this._event_short_data = null;
			foreach (KeyValuePair<int, event_shortcutData> current in Hub.data_mgr.GetEventShortCutData())
			{
				event_shortcutData value = current.Value;
				if (value.EventRelease == 1 && Utill.IsActiveInTime(value.EventStart, value.EventEnd))
				{
					this._event_shop.SetActive(true);
					for (int i = 0; i < this._event_shop_icon.Length; i++)
					{
						if (value.EventIconIDX == i)
						{
							this._event_shop_icon[i].SetActive(true);
						}
						else
						{
							this._event_shop_icon[i].SetActive(false);
						}
					}
					this._event_short_data = value;
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				this._event_shop.SetActive(false);
			}
		}

		private void ResetCameraZoom()
		{
			Hub.camera_zoom_value = 0;
			// Zoom index 0 selects the first entry of the field-of-view table, and the camera
			// handler's zoom is then reset as well.
			Hub.main_camera.fieldOfView = Hub.camera_fieldOfView[Hub.camera_zoom_value];
			Hub.game_world.camera_handler.ResetZoom();
		}

		/// <summary>
		/// Defers OnClickGuild to the end of the current frame through a coroutine.
		/// </summary>
		public void OpenGuildInventoryWaitFrame()
		{
			base.StartCoroutine(this.OpenGuildInventoryScenePopup());
		}

		private IEnumerator OpenGuildInventoryScenePopup()
		{
			yield return new WaitForEndOfFrame();
			this.OnClickGuild();
			yield break;
		}

		/// <summary>
		/// Any error code shows the error popup and returns true before the rmi_id switch is
		/// reached. kCheckNew returns false explicitly. kGetAccountInfo, kSearchRecommendGuildList
		/// and kEnterGuild break to the final return false, as do ids not listed here.
		/// </summary>
		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			if (msg.error_code != GameServer.ErrorCode.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}
			switch (msg.rmi_id)
			{
				case GameServer.RmiID.kEnterStoryMode:
					// The hero is initialised and its story stages cleared before the scene
					// change, so the story scene starts with the server's data.
					Hub.user._selected_hero.Init(msg.cmd_result.hero);
					Hub.user._selected_hero.ClearStoryStage(msg.cmd_result.story_stage_inventory);
					Hub.scene_mgr.ChangeScene(SceneIndex.kStory);
					return true;
				case GameServer.RmiID.kEnterChallengeMode:
					Hub.user._selected_hero.Init(msg.cmd_result.hero);
					Hub.scene_mgr.ChangeScene(SceneIndex.kChallengeMap);
					return true;
				case GameServer.RmiID.kEquipSkills:
					Hub.user._selected_hero.AddSkillInventory(msg.cmd_result.skill_inventory);
					return true;
				case GameServer.RmiID.kCheckAttendance:
					AttendancePopup.Open(msg.cmd_result.attendance_count, msg.cmd_result.is_new_reward);
					Hub.in_game_hud.Release();
					return true;
				case GameServer.RmiID.kCheckEventAttendance:
					// An event id above zero opens the event attendance popup. Zero or less shows
					// the wait-for-update toast instead.
					if (msg.cmd_result.event_attendance_id > 0)
					{
						AttendanceEventPopup.Open(msg.cmd_result.event_attendance_id, msg.cmd_result.attendance_count, msg.cmd_result.is_new_reward);
						Hub.in_game_hud.Release();
					}
					else
					{
						ToastPopup.Open(Hub.GetLang(GlobalText.kGuideWaitUpdate));
					}
					return true;
				case GameServer.RmiID.kRequestAchievementRecord:
					Hub.user._selected_hero.SetAchievement(msg.cmd_result.achievement_list);
					AchievementScenePopup.Open();
					return true;
				// Every badge is set from the reply flags, except the skill badge, which is
				// computed locally from Skill_New_Check_1 and Skill_New_Check_2. The handler ends
				// by requesting ChangeBattlePower.
				case GameServer.RmiID.kCheckNew:
					this._achievement_new_mark.SetActive(msg.cmd_result.is_new_achievement);
					if (msg.cmd_result.is_new_friend || msg.cmd_result.is_new_friend_request || msg.cmd_result.is_possible_to_give_present)
					{
						this._friend_new_mark.SetActive(true);
					}
					else
					{
						this._friend_new_mark.SetActive(false);
					}
					Hub.user._selected_hero.SetFriendNewFlag(msg.cmd_result.is_new_friend, msg.cmd_result.is_new_friend_request, msg.cmd_result.is_possible_to_give_present);
					this._attendance_new_mark.SetActive(msg.cmd_result.is_new_attendance);
					this._event_attendance_new_mark.SetActive(msg.cmd_result.is_new_event_attendance);
					if (msg.cmd_result.is_new_attendance || msg.cmd_result.is_new_event_attendance)
					{
						this._notice_group_new_mark.SetActive(true);
					}
					else
					{
						this._notice_group_new_mark.SetActive(false);
					}
					if (msg.cmd_result.is_possible_to_new_product)
					{
						this._store_free_guide_mark.SetActive(true);
					}
					else
					{
						this._store_free_guide_mark.SetActive(false);
					}
					// Skill_New_Check_2 runs only when Skill_New_Check_1 returns false.
					if (Skill_New_Check_1() || Skill_New_Check_2())
					{
						this._skill_new_mark.SetActive(true);
					}
					else
					{
						this._skill_new_mark.SetActive(false);
					}
					if (msg.cmd_result.is_possible_to_get_package)
					{
						this._recommend_package.SetActive(true);
					}
					else
					{
						this._recommend_package.SetActive(false);
					}
					if (msg.cmd_result.is_new_guild_achievement || msg.cmd_result.is_new_join_guild)
					{
						this._guild_new_mark.SetActive(true);
					}
					else
					{
						this._guild_new_mark.SetActive(false);
					}
					if (msg.cmd_result.is_new_mission_achievement)
					{
						this._mission_achievement_new_mark.SetActive(true);
					}
					else
					{
						this._mission_achievement_new_mark.SetActive(false);
					}
					Hub.user._selected_hero.SetAchievementNewFlag(msg.cmd_result.is_new_guild_achievement);
					Hub.user._selected_hero.SetStoreBuffList(msg.cmd_result.personal_buff_list);
					Hub.user._selected_hero.SetHotTimeBuffList(msg.cmd_result.hottime_buff_list);
					_hot_time_ui.Open(Hub.user._selected_hero.HotTimeBuffList, SceneIndex.kTown);
					this.RefreshInventoryNewMark();
					this.RefreshEventShopShortCut();
					Hub.game_proxy.ChangeBattlePower();
					return false;
				case GameServer.RmiID.kChangeBattlePower:
					// Completes the chain CheckNew → ChangeBattlePower → EnterGuild when
					// is_goto_guild was set. The flag is cleared first, so the guild is entered
					// only once.
					if (Hub.game_world.is_goto_guild)
					{
						Hub.game_world.is_goto_guild = false;
						Hub.game_proxy.EnterGuild();
					}
					return true;
				case GameServer.RmiID.kEnterFashionStore:
					Hub.user._selected_hero.SetClearAchievement(msg.cmd_result.released_model_id_list);
					FashionStoreScenePopup.Open();
					return true;
				case GameServer.RmiID.kGetMailList:
					Hub.user._selected_hero.AddMailList(msg.cmd_result.mail_list);
					MailPopup.Open();
					return true;
				case GameServer.RmiID.kEnterFriend:
					Hub.user._selected_hero._send_recommend_friend_list.Clear();
					Hub.user._selected_hero.SetMyFriend(msg.cmd_result.friend_list);
					FriendScenePopup.Open();
					return true;
				case GameServer.RmiID.kGetAccountInfo:
					// The hero list is copied into the user record before SetUserInfo stores it.
					msg.cmd_result.user.simple_heroes = msg.cmd_result.hero_list;
					Hub.user.SetUserInfo(msg.cmd_result.user, false);
					SelectHeroEnergySetPopup.Open(GotoHeroSelectYes);
					break;
				case GameServer.RmiID.kSearchRecommendGuildList:
					Hub.user._selected_hero.SetGuildList(msg.cmd_result.guild_list, msg.cmd_result.applying_guild_id_list);
					GuildScenePopup.Open();
					break;
				case GameServer.RmiID.kEnterGuild:
					Hub.user._selected_hero.SetMyGuild(msg.cmd_result.guild, msg.cmd_result.guild_member_list, msg.cmd_result.guild_achievement_list, msg.cmd_result.weekly_refresh_time);
					// With a guild, the guild inventory popup opens. Without one, recommended
					// guilds are requested with an empty id list, and that reply opens
					// GuildScenePopup.
					if (msg.cmd_result.guild != null)
					{
						GuildInventoryScenePopup.Open();
					}
					else
					{
						List<long> empty_list = new List<long>();
						Hub.game_proxy.SearchRecommendGuildList(empty_list);
					}
					break;
				// Stores the 1vs1 start and end times, then performs the same teardown as the raid
				// shortcut before changing to ArenaMain.
				case GameServer.RmiID.kRequestArena1vs1OpenTime:
					Hub.user._selected_hero.SetArena1vs1OpenTime(msg.cmd_result.arena_1vs1_plan_start_time, msg.cmd_result.arena_1vs1_plan_end_time);
					this.ResetCameraZoom();
					Hub.game_world.ReleaseAll();
					Hub.scene_mgr.AddScene(SceneIndex.kChallengeMap);
					Hub.scene_mgr.ChangeScene(SceneIndex.kArenaMain);
					return true;
				case GameServer.RmiID.kEnterMissionAchievement:
					Hub.user._selected_hero.SetEventMission(msg.cmd_result.mission_group_list, msg.cmd_result.mission_achievement_list);
					EventMissionScenePopup.Open();
					return true;
			}
			return false;
		}

		/// <summary>
		/// The login flag is updated only when the query succeeded. The header icon is refreshed in
		/// both cases.
		/// </summary>
		private void ActionIsGamecenterLoginResult(CalraroPlugin.IsGamecenterLoginInfo info)
		{
			if (info.isSuccess)
			{
				Hub.instance.IsGamecenterLogin = info.isGamecenterLogin;
			}
			SceneManager.instance.header_ui.RefreshGamecenterIcon();
		}
	}
}
