/*
 * Runs the skill screen for the user's selected hero. It builds one SkillFrame per five class
 * skills and keeps only the current page active. Skill taps go to the detail panel, and rune taps
 * go to rune popups or the rune list. Equip, preset and rune changes are sent through
 * Hub.game_proxy; the scene attaches itself as a stub in Start and detaches in OnDestroy. A
 * successful reply updates hero data, clears both selections and rebuilds all pages.
 */
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.UserData;

namespace TorsaLio
{
	/// <summary>
	/// 스킬 화면: 스킬 목록(SkillFrame 페이지), 스킬 장착, 룬 장착/해제.
	/// </summary>
	public class SkillEquipScene : BaseScene, GameServer.Stub
	{
		private const int kSkillPerFrame = 5;

		[SerializeField] private Transform _skill_frame_root;
		[SerializeField] private GameObject _left_arrow_object;
		[SerializeField] private GameObject _right_arrow_object;
		[SerializeField] private SkillDetailInfo _skill_detail_info;

		[Header("Rune List")]
		[SerializeField] private GameObject _rune_scroll_obj;
		private InfiniteScroll _rune_scroll;
		private RuneEquipControllerLimited _rune_controller_limited;

		private UserData.Hero _hero;
		private List<SkillFrame> _skill_frames = new List<SkillFrame>();
		private int _page;
		private int _preset_idx;
		/// <summary>
		/// At most one of these is set: a skill tap clears the rune selection, and a rune tap
		/// clears the skill selection.
		/// </summary>
		private SkillIcon _select_skill_icon;
		private RuneIcon _select_rune_icon;

		private void Awake()
		{
			_rune_scroll = _rune_scroll_obj.GetComponent<InfiniteScroll>();
			_rune_controller_limited = _rune_scroll_obj.GetComponent<RuneEquipControllerLimited>();
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);

			_hero = Hub.user._selected_hero;
			_preset_idx = _hero._active_skill_preset_idx;
			Init();
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		public static int GetPageCount(UserData.Hero hero)
		{
			// Integer division, so 10 class skills give 2 pages and 12 also give 2.
			return Hub.data_mgr.GetHeroSkillDataList(hero._hero_data.Class).Count / kSkillPerFrame;
		}

		// 슬롯에 스킬을 넣은 장착 목록 (같은 스킬이 다른 슬롯에 있으면 비운다)
		public static List<int> MakeEquipSkillList(Skill[] equip_skill_list, int slot, int skill_data_id)
		{
			// Each slot keeps its data id, or 0 if empty, except the chosen skill, which is
			// cleared wherever it sits and then written to slot. Example: {11, 0, 12} with slot 0
			// and skill 12 gives {11, 0, 0} and then {12, 0, 0}.
			List<int> list = new List<int>();
			for (int i = 0; i < equip_skill_list.Length; i++)
			{
				int data_id = equip_skill_list[i] != null ? equip_skill_list[i].data_id : 0;
				list.Add(data_id == skill_data_id ? 0 : data_id);
			}
			list[slot] = skill_data_id;
			return list;
		}

		private void Init()
		{
			// All pages are rebuilt so they show hero data refreshed by a server reply.
			for (int i = 0; i < _skill_frames.Count; i++)
				Destroy(_skill_frames[i].gameObject);
			_skill_frames.Clear();

			int page_count = GetPageCount(_hero);
			for (int i = 0; i < page_count; i++)
			{
				SkillFrame frame = SkillFrame.Create(_skill_frame_root, _hero._hero_data, i, OnClickSkill, OnClickRune);
				frame.gameObject.SetActive(i == _page);
				_skill_frames.Add(frame);
			}
			_left_arrow_object.SetActive(_page > 0);
			_right_arrow_object.SetActive(_page < page_count - 1);
		}

		public void OnClickLeft()
		{
			if (_page <= 0) return;
			_page -= 1;
			Init();
		}

		public void OnClickRight()
		{
			if (_page >= GetPageCount(_hero) - 1) return;
			_page += 1;
			Init();
		}

		private void OnClickSkill(SkillIcon skill_icon)
		{
			_select_skill_icon = skill_icon;
			_select_rune_icon = null;
			_skill_frames[_page].SelectSkill(skill_icon.skill_data_id);
			_skill_detail_info.Show(skill_icon);
		}

		// 룬 슬롯: 룬이 있으면 해제, 비어있으면 룬 목록에서 고른다.
		private void OnClickRune(RuneIcon rune_icon)
		{
			_select_skill_icon = null;
			_select_rune_icon = rune_icon;
			_skill_frames[_page].SelectRune(rune_icon.slotindex, rune_icon.skill.data_id);

			// A filled slot opens the unequip popup and hands it a callback that sends UnMountRune
			// for this skill, slot and rune.
			if (rune_icon.rune_id > 0)
			{
				RuneEquipPopup.UnEquipOpen(rune_icon.skill.data_id, rune_icon.rune_id,
					() => Hub.game_proxy.UnMountRune(rune_icon.skill.data_id, rune_icon.slotindex, rune_icon.rune_id));
				return;
			}

			// Super skills take king runes and other skills take normal runes; the hero's
			// consumable count of that type sets the list size before the scroll is rebuilt.
			ExcelSheetData.ItemType rune_type = Hub.data_mgr.GetSkillData(rune_icon.skill.data_id).SkillType == ExcelSheetData.SkillType.kSuper
				? ExcelSheetData.ItemType.kKingRune : ExcelSheetData.ItemType.kRune;
			int rune_count = 0;
			foreach (var e in _hero.GetRuneConsumableItemList(rune_type))
				rune_count++;

			_rune_controller_limited.SaveItemType(rune_type);
			_rune_controller_limited.max = rune_count;
			_rune_scroll.Init();
			_rune_controller_limited.EventSetting(OnClickRuneList);
		}

		private void OnClickRuneList(RuneList rune_list)
		{
			// List taps do nothing once a skill tap or a server reply has cleared the rune
			// selection.
			if (_select_rune_icon == null)
				return;

			RuneIcon rune_icon = _select_rune_icon;
			RuneEquipPopup.Open(rune_icon.skill.data_id, rune_icon.slotindex, rune_list.GetRuneID(),
				() => Hub.game_proxy.MountRune(rune_icon.skill.data_id, rune_icon.slotindex, rune_list.GetRuneID()));
		}

		// 선택한 스킬을 장착 슬롯에 넣는다.
		public void OnClickEquipSlot(int slot)
		{
			if (_select_skill_icon == null || _select_skill_icon.lock_view)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kSkillSetting));
				return;
			}

			// The full slot list for the current preset is sent, not only the changed slot.
			Hub.game_proxy.EquipSkills(_preset_idx, MakeEquipSkillList(_hero._equip_skill_list, slot, _select_skill_icon.skill_data_id));
		}

		public void OnClickPreset(int preset_idx)
		{
			_preset_idx = preset_idx;
			Hub.game_proxy.SetSkillActivePresetIdx(preset_idx);
		}

		public void OnClickHelp()
		{
			SetSkillHelpPopup.Open();
		}

		public bool ProcessReceivedMessage(GameServer.ResponseMessage msg)
		{
			switch (msg.rmi_id)
			{
				case GameServer.RmiID.kEquipSkills:
				case GameServer.RmiID.kSetSkillActivePresetIdx:
				case GameServer.RmiID.kMountRune:
				case GameServer.RmiID.kUnMountRune:
					break;
				default:
					return false;
			}

			// Errors are shown and still count as handled, leaving local hero data unchanged.
			if (msg.error_code != GameServer.Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			// Each result part is applied only when it is present in the reply.
			if (msg.cmd_result.hero != null)
				_hero.Init(msg.cmd_result.hero);
			if (msg.cmd_result.skill_inventory != null)
				_hero.AddSkillInventory(msg.cmd_result.skill_inventory);
			if (msg.cmd_result.item_inventory != null)
				_hero.ChangeInventory(msg.cmd_result.item_inventory);

			_select_skill_icon = null;
			_select_rune_icon = null;
			Init();
			return true;
		}
	}
}
