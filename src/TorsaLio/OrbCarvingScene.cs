/*
 * Smith screen for orb slots on equipment. The grid lists equipment that can take orbs, a scroll
 * lists the orbs the hero owns, and three slot views show the selected item's orbs. Clicking a
 * slot either opens the next locked slot, offers to unmount its orb, or selects it if it is empty;
 * clicking an orb then mounts it into the selected slot. Each request first clones the item into
 * _before_item. ProcessReceivedMessage handles the three replies, shows a result popup, rebuilds
 * the lists and reselects the item from the reply.
 */
using System.Collections.Generic;
using UnityEngine;
using TorsaLio.UserData;
using TorsaLio.GameServer;

namespace TorsaLio
{
	// 보석 조각 세팅: 장비의 보석 슬롯을 열고, 보석을 끼우고, 뺀다.
	public class OrbCarvingScene : SmithSceneBase
	{
		public const int kOrbSlotMax = 3;

		[Header("Left Frame")]
		[SerializeField] private Transform[] _orb_icon_transform = new Transform[kOrbSlotMax];
		[SerializeField] private GameObject[] _orb_slot_lock = new GameObject[kOrbSlotMax];
		[SerializeField] private GameObject[] _orb_slot_select = new GameObject[kOrbSlotMax];

		[Header("Orb List")]
		[SerializeField] private GameObject _orb_scroll_obj;
		private InfiniteScroll _orb_scroll;
		private OrbCarvingMaterialControllerLimited _orb_controller_limited;

		private EquipmentItem _target_item;
		private EquipmentItem _before_item;
		private ConsumableItem _unmount_orb;
		/// <summary>
		/// -1 means no slot is selected. It is reset whenever the target changes.
		/// </summary>
		private int _select_slot = -1;
		private List<ItemIcon> _orb_icons = new List<ItemIcon>();
		private List<ItemBase> _orb_bases = new List<ItemBase>();

		protected override void Awake()
		{
			base.Awake();
			_orb_scroll = _orb_scroll_obj.GetComponent<InfiniteScroll>();
			_orb_controller_limited = _orb_scroll_obj.GetComponent<OrbCarvingMaterialControllerLimited>();
		}

		public static int GetSlotOrb(EquipmentItem item, int slot)
		{
			// Returns 0 both for an empty slot and for a slot past the end of orb_list, so a short
			// or null list reads as empty slots.
			return item.orb_list != null && slot < item.orb_list.Count ? item.orb_list[slot] : 0;
		}

		public override void SmithSetting()
		{
			base.SmithSetting();

			_item_bases.Clear();
			AddItems(_item_bases, _hero.ItemSort(_sorting_order, _sorting_type, false), item => item.IsCanOrbCarving());
			SetGridItemList(ItemIconGuideType.None, OnClickGridItem);

			// 가진 보석
			_orb_bases.Clear();
			AddItems(_orb_bases, _hero._consumable_item_inventory, item => eItemType.IsOrb(item.GetItemType()));
			_orb_controller_limited.SetMaterialItemList(_orb_bases);
			_orb_scroll.Init();
			_orb_controller_limited.EventSetting(OnClickOrb);

			SetCarvingSelectEquipmentItem(null);
		}

		public void SetCarvingSelectEquipmentItem(EquipmentItem equipment_item)
		{
			_target_item = equipment_item;
			_select_slot = -1;

			SetTargetIcon(_target_item, null);
			SelectGridItems(_target_item);

			RefreshSlot();
		}

		private void RefreshSlot()
		{
			DestroyIcons(_orb_icons);

			_select_guide_text.gameObject.SetActive(_target_item == null);
			for (int i = 0; i < kOrbSlotMax; i++)
			{
				// A slot is open when its index is below orb_slot_num. For example, orb_slot_num 2
				// opens slots 0 and 1 and locks slot 2. With no target, no lock is shown.
				bool is_open = _target_item != null && i < _target_item.orb_slot_num;
				_orb_slot_lock[i].SetActive(_target_item != null && is_open == false);
				_orb_slot_select[i].SetActive(i == _select_slot);

				int orb_id = _target_item != null ? GetSlotOrb(_target_item, i) : 0;
				// Icons are drawn only for open slots holding an orb id. They are tracked in
				// _orb_icons so the next refresh destroys them.
				if (is_open && orb_id > 0)
					_orb_icons.Add(ItemIcon.Create(_orb_icon_transform[i], orb_id, null, false, false, true));
			}
		}

		private void OnClickGridItem(GridItem grid_item)
		{
			SetCarvingSelectEquipmentItem(grid_item.GetComponent<ItemIcon>().item as EquipmentItem);
		}

		// 슬롯: 닫혀있으면 열기, 보석이 있으면 빼기, 비어있으면 선택 (보석 목록에서 끼운다)
		public void OnClickSlot(int slot)
		{
			if (_target_item == null)
				return;

			// Only the first locked slot (index equal to orb_slot_num) can be opened. Clicking a
			// later locked slot does nothing, so slots open in order.
			if (slot >= _target_item.orb_slot_num)
			{
				if (slot == _target_item.orb_slot_num)
					OrbSocketOpenPopup.Open(_target_item, RunOpenSlot);
				return;
			}

			int orb_id = GetSlotOrb(_target_item, slot);
			if (orb_id > 0)
			{
				// The slot is kept for RunUnmount, and _unmount_orb is kept for the result popup
				// after the reply. The slot highlight is not redrawn here.
				_select_slot = slot;
				_unmount_orb = ItemIcon.CreateDataItem(orb_id, 1, ExcelSheetData.ItemGradeType.kNone) as ConsumableItem;
				OrbUnmountPopup.Open(_unmount_orb, GetGradeValue(GradeValueType.kOrbUnmountRubyCost, _target_item),
					GetGradeValue(GradeValueType.kOrbUnmountGoldCost, _target_item), GetGradeValue(GradeValueType.kOrbUnmountPStoneCost, _target_item), RunUnmount);
				return;
			}

			_select_slot = slot;
			RefreshSlot();
		}

		private void OnClickOrb(ConsumableItem orb_item)
		{
			// Mounting needs a target, a selected slot, and that slot still empty; otherwise only
			// a toast is shown.
			if (_target_item == null || _select_slot < 0 || GetSlotOrb(_target_item, _select_slot) > 0)
			{
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kSelectUpgradeEquip));
				return;
			}

			int use_gold = GetGradeValue(GradeValueType.kOrbMountGoldCost, _target_item);
			OrbMountPopup.Open(orb_item, use_gold, "", () => RunMount(orb_item.data_id));
		}

		private void RunOpenSlot()
		{
			// The pre-change copy is what the mount result popup shows next to the item from the
			// reply.
			_before_item = _target_item.Clone() as EquipmentItem;
			Hub.game_proxy.OpenOrbSlot(_target_item.item_id);
		}

		private void RunMount(int orb_item_data_id)
		{
			_before_item = _target_item.Clone() as EquipmentItem;
			Hub.game_proxy.MountOrb(_target_item.item_id, _select_slot, orb_item_data_id);
		}

		private void RunUnmount()
		{
			_before_item = _target_item.Clone() as EquipmentItem;
			Hub.game_proxy.UnmountOrb(_target_item.item_id, _select_slot);
		}

		public override bool ProcessReceivedMessage(ResponseMessage msg)
		{
			// Returns false for other messages. It returns true once the message is one of these
			// three, even when the result failed.
			if (msg.rmi_id != RmiID.kOpenOrbSlot && msg.rmi_id != RmiID.kMountOrb && msg.rmi_id != RmiID.kUnmountOrb)
				return false;

			// A failed result stops here, leaving the current selection and lists as they were.
			if (ApplyResult(msg) == false)
				return true;

			if (msg.rmi_id == RmiID.kUnmountOrb)
				OrbUnmountResultPopup.Open(_unmount_orb);
			else
				OrbMountResultPopup.Open(_before_item, msg.cmd_result.equipment_item);

			// SmithSetting clears the target, so the item from the reply is selected again
			// afterward, which also resets _select_slot to -1.
			SmithSetting();
			SetCarvingSelectEquipmentItem(msg.cmd_result.equipment_item);
			return true;
		}
	}
}
