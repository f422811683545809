/*
 * Shows a detailed item board and lets the player toggle an item's lock through the game server.
 * Each static opener checks the item, marks it as read in NewItemChecker by type, loads the popup
 * under a canvas path, and calls one of two Init overloads. Init instantiates an ItemInfoBoardAll
 * and places it in the center, left or right root. The board's close slot is wired to
 * OnClickClose, and lock clicks reach OnItemLockEvent, which remembers the item and sends a
 * request. The popup is attached to the game proxy as a stub between Start and OnDestroy, so
 * ProcessReceivedMessage can apply the server's lock result.
 */
using TorsaLio.GameServer;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace TorsaLio
{
	public class ItemDetailInfoAllPopup : MonoBehaviour, Stub
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_item_detail_info_all";
		[SerializeField]
		private GameObject _item_info_board_all_prefab;
		[SerializeField]
		private Transform _left_root;
		[SerializeField]
		private Transform _right_root;
		[SerializeField]
		private Transform _center_root;
		[SerializeField]
		private GameObject _black_alpha;
		private ItemInfoBoardAll _item_info_board_all;
		private ItemIcon _item_icon;
		/// <summary>
		/// Holds the item whose lock request is in flight; OnItemLockEvent sets it and
		/// ProcessReceivedMessage reads it back.
		/// </summary>
		private UserData.ItemBase _select_lock_item;
		/// <summary>
		/// Set through SetItemLockAction and called with _item_icon after a lock response has been
		/// applied.
		/// </summary>
		private Action<ItemIcon> _item_lock_action;
		private bool _not_use_lock_event;
		/// <summary>
		/// Must be set before Init, which sends the board to the left root in friend mode.
		/// </summary>
		private bool _friend_info_flag;
		private Action<ItemIcon> _equip_event;
		private Action<ItemIcon> _item_upgrade_event;
		private Action<ItemIcon> _item_lock_event;
		/// <summary>
		/// Optional callback that both OnClickClose overloads run before the popup is destroyed.
		/// </summary>
		private Action _close_event;
		public ItemInfoBoardAll item_info_board_all
		{
			get
			{
				return this._item_info_board_all;
			}
		}
		/// <summary>
		/// Item-based opener with no icon. It returns null for a null item or an item flagged as
		/// having no tooltip. Inventory items are marked read by type, and an item of none of the
		/// three types is shown without marking. The board is centered under Popup2 with the
		/// dimming backdrop on.
		/// </summary>
		public static ItemDetailInfoAllPopup OpenTooltipCenter(UserData.ItemBase item)
		{
			if (item == null)
			{
				return null;
			}
			if (item.IsNoTooltipItem())
			{
				return null;
			}
			if (item.IsContainsInventory())
			{
				if (item.IsEquipTypeItem())
				{
					NewItemChecker.Instance.ReadEquipmentItem(item.item_id);
				}
				else
				{
					if (item.IsPetTypeItem())
					{
						NewItemChecker.Instance.ReadPetItem(item.item_id);
					}
					else
					{
						if (item.IsConsumableTypeItem())
						{
							NewItemChecker.Instance.ReadConsumableItem(item.item_id);
						}
					}
				}
			}
			GameObject gameObject = AssetBundleManager.Load("98_popup", "pop_item_detail_info_all", false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup2").transform, false);
			ItemDetailInfoAllPopup component = gameObject.GetComponent<ItemDetailInfoAllPopup>();
			component.Init(item, true, null);
			if (component != null)
			{
				component._black_alpha.SetActive(true);
			}
			return component;
		}
		/// <summary>
		/// Runs the same checks as OpenTooltip but opens under the Popup canvas in friend mode.
		/// SetFriendInfo runs before Init, so the board always goes to the left root, and the
		/// backdrop stays off.
		/// </summary>
		public static ItemDetailInfoAllPopup OpenFriendTooltip(ItemIcon item_icon, Transform owner_icon, List<UserData.ItemBase> equip_item_list = null)
		{
			if (item_icon == null)
			{
				return null;
			}
			if (item_icon.item.IsNoTooltipItem())
			{
				return null;
			}
			if (item_icon.item.IsContainsInventory())
			{
				if (item_icon.item.IsEquipTypeItem())
				{
					NewItemChecker.Instance.ReadEquipmentItem(item_icon.item.item_id);
					item_icon.ApplyNewMarkThumbnail();
				}
				else
				{
					if (item_icon.item.IsPetTypeItem())
					{
						NewItemChecker.Instance.ReadPetItem(item_icon.item.item_id);
						item_icon.ApplyNewMarkThumbnail();
					}
					else
					{
						if (item_icon.item.IsConsumableTypeItem())
						{
							NewItemChecker.Instance.ReadConsumableItem(item_icon.item.item_id);
							item_icon.ApplyNewMarkThumbnail();
						}
					}
				}
			}
			GameObject gameObject = AssetBundleManager.Load("98_popup", "pop_item_detail_info_all", false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			ItemDetailInfoAllPopup component = gameObject.GetComponent<ItemDetailInfoAllPopup>();
			component.SetFriendInfo(true);
			component.Init(item_icon, owner_icon, equip_item_list, null, null, new Action<ItemIcon>(component.OnItemLockEvent), true);
			if (component != null)
			{
				component._black_alpha.SetActive(false);
			}
			return component;
		}
		/// <summary>
		/// Icon-based tooltip that places the board left or right of the owner icon and turns the
		/// backdrop on. The popup's own OnItemLockEvent is passed as the lock callback.
		/// </summary>
		public static ItemDetailInfoAllPopup OpenTooltip(ItemIcon item_icon, Transform owner_icon, List<UserData.ItemBase> equip_item_list = null)
		{
			if (item_icon == null)
			{
				return null;
			}
			if (item_icon.item.IsNoTooltipItem())
			{
				return null;
			}
			if (item_icon.item.IsContainsInventory())
			{
				if (item_icon.item.IsEquipTypeItem())
				{
					NewItemChecker.Instance.ReadEquipmentItem(item_icon.item.item_id);
					item_icon.ApplyNewMarkThumbnail();
				}
				else
				{
					if (item_icon.item.IsPetTypeItem())
					{
						NewItemChecker.Instance.ReadPetItem(item_icon.item.item_id);
						item_icon.ApplyNewMarkThumbnail();
					}
					else
					{
						if (item_icon.item.IsConsumableTypeItem())
						{
							NewItemChecker.Instance.ReadConsumableItem(item_icon.item.item_id);
							item_icon.ApplyNewMarkThumbnail();
						}
					}
				}
			}
			GameObject gameObject = AssetBundleManager.Load("98_popup", "pop_item_detail_info_all", false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			ItemDetailInfoAllPopup component = gameObject.GetComponent<ItemDetailInfoAllPopup>();
			component.Init(item_icon, owner_icon, equip_item_list, null, null, new Action<ItemIcon>(component.OnItemLockEvent), true);
			if (component != null)
			{
				component._black_alpha.SetActive(true);
			}
			return component;
		}
		public void SetFriendInfo(bool flag)
		{
			this._friend_info_flag = flag;
		}
		public void SetCloseEvent(Action close_event)
		{
			this._close_event = close_event;
		}
		/// <summary>
		/// General opener that takes caller-supplied equip, upgrade and lock callbacks. Unlike the
		/// tooltip openers it has no no-tooltip check and refreshes the icon with ApplyThumbnail.
		/// It also parents under UI/Canvas rather than UI/Canvas2 and leaves the backdrop as the
		/// prefab has it.
		/// </summary>
		public static ItemDetailInfoAllPopup Open(ItemIcon item_icon, Transform owner_icon, List<UserData.ItemBase> equip_item_list = null, Action<ItemIcon> equip_event = null, Action<ItemIcon> item_upgrade_event = null, Action<ItemIcon> item_lock_event = null, bool is_tooltip = false)
		{
			if (item_icon == null)
			{
				return null;
			}
			if (item_icon.item.IsContainsInventory())
			{
				if (item_icon.item.IsEquipTypeItem())
				{
					NewItemChecker.Instance.ReadEquipmentItem(item_icon.item.item_id);
					item_icon.ApplyThumbnail();
				}
				else
				{
					if (item_icon.item.IsPetTypeItem())
					{
						NewItemChecker.Instance.ReadPetItem(item_icon.item.item_id);
						item_icon.ApplyThumbnail();
					}
					else
					{
						if (item_icon.item.IsConsumableTypeItem())
						{
							NewItemChecker.Instance.ReadConsumableItem(item_icon.item.item_id);
							item_icon.ApplyThumbnail();
						}
					}
				}
			}
			GameObject gameObject = AssetBundleManager.Load("98_popup", "pop_item_detail_info_all", false) as GameObject;
			gameObject.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			ItemDetailInfoAllPopup component = gameObject.GetComponent<ItemDetailInfoAllPopup>();
			component.Init(item_icon, owner_icon, equip_item_list, equip_event, item_upgrade_event, item_lock_event, is_tooltip);
			return component;
		}
		/// <summary>
		/// Center placement for the item-only opener; the board gets only the close callback and no
		/// equip, upgrade or lock callbacks.
		/// </summary>
		private void Init(UserData.ItemBase item, bool is_tooltip, List<UserData.ItemBase> equip_item_list = null)
		{
			this._item_info_board_all = UnityEngine.Object.Instantiate<GameObject>(this._item_info_board_all_prefab).GetComponent<ItemInfoBoardAll>();
			this._item_info_board_all.transform.SetParent(this._center_root, false);
			this._item_info_board_all.SetEvent(null, null, null, new Action<ItemIcon>(this.OnClickClose));
			this._item_info_board_all.Show(item, is_tooltip, equip_item_list);
		}
		/// <summary>
		/// Chooses the side from the sign of tooltip_reverse times the owner icon's world x, where
		/// a negative product means left. For example, tooltip_reverse 1 and x -3 give -3 (left);
		/// tooltip_reverse -1 and x -3 give 3 (right); x 0 gives 0 (right). is_left is passed on to
		/// Show.
		/// </summary>
		private void Init(ItemIcon item_icon, Transform owner_icon, List<UserData.ItemBase> equip_item_list, Action<ItemIcon> equip_event, Action<ItemIcon> item_upgrade_event, Action<ItemIcon> item_lock_event, bool is_tooltip)
		{
			this._item_icon = item_icon;
			this._item_info_board_all = UnityEngine.Object.Instantiate<GameObject>(this._item_info_board_all_prefab).GetComponent<ItemInfoBoardAll>();
			int tooltip_reverse = this._item_icon.tooltip_reverse;
			// Friend mode skips the side test and owner_icon entirely, always using the left root
			// with is_left true.
			if (this._friend_info_flag)
			{
				this._item_info_board_all.transform.SetParent(this._left_root, false);
				this._item_info_board_all.SetFriendInfo(true);
				this._item_info_board_all.SetEvent(equip_event, item_upgrade_event, item_lock_event, new Action<ItemIcon>(this.OnClickClose));
				this._item_info_board_all.Show(item_icon, is_tooltip, true, equip_item_list);
				return;
			}
			bool is_left = false;
			if ((float)tooltip_reverse * owner_icon.position.x < 0f)
			{
				this._item_info_board_all.transform.SetParent(this._left_root, false);
				is_left = true;
			}
			else
			{
				this._item_info_board_all.transform.SetParent(this._right_root, false);
			}
			this._item_info_board_all.SetEvent(equip_event, item_upgrade_event, item_lock_event, new Action<ItemIcon>(this.OnClickClose));
			this._item_info_board_all.Show(item_icon, is_tooltip, is_left, equip_item_list);
		}
		public void SetItemLockAction(Action<ItemIcon> lock_action)
		{
			this._item_lock_action = lock_action;
		}
		public void SetNotUseLockEvent(bool not_use_lock_event)
		{
			this._not_use_lock_event = not_use_lock_event;
		}
		/// <summary>
		/// This overload matches Action&lt;ItemIcon&gt; so the board can call it as its close
		/// callback; the icon argument is not used.
		/// </summary>
		public void OnClickClose(ItemIcon item_icon)
		{
			if (this._close_event != null)
			{
				this._close_event();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
		public void OnClickClose()
		{
			if (this._close_event != null)
			{
				this._close_event();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
		/// <summary>
		/// Receives server responses only while the popup exists, because OnDestroy detaches it.
		/// </summary>
		private void Start()
		{
			Hub.game_proxy.AttachStub(this);
		}
		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}
		/// <summary>
		/// Does nothing after SetNotUseLockEvent(true). Equipment and pet items send ToggleItemLock
		/// with type code 1 or 2 and the opposite of the item's current lock state; an unlocked pet
		/// sends (2, id, true). Other items send nothing.
		/// </summary>
		public void OnItemLockEvent(ItemIcon item_icon)
		{
			if (this._not_use_lock_event)
			{
				return;
			}
			if (item_icon.item.IsEquipTypeItem())
			{
				this._select_lock_item = item_icon.item;
				Hub.game_proxy.ToggleItemLock(1, this._select_lock_item.item_id, !(this._select_lock_item as UserData.EquipmentItem).is_lock);
				return;
			}
			if (item_icon.item.IsPetTypeItem())
			{
				this._select_lock_item = item_icon.item;
				Hub.game_proxy.ToggleItemLock(2, this._select_lock_item.item_id, !(this._select_lock_item as UserData.PetItem).is_lock);
			}
		}
		/// <summary>
		/// Any error response opens an error notice and returns true, whatever request failed. A
		/// lock response writes the server's is_lock back onto the remembered item and runs the
		/// lock action with the popup's own icon rather than the clicked one. It then refreshes the
		/// selected hero's smith and pet-academy guide marks and returns true only if an item was
		/// remembered. Other responses return false.
		/// </summary>
		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			if (msg.error_code != GameServer.ErrorCode.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}
			if (msg.rmi_id == RmiID.kToggleItemLock)
			{
				if (this._select_lock_item != null)
				{
					if (this._select_lock_item.IsEquipTypeItem())
					{
						(this._select_lock_item as UserData.EquipmentItem).is_lock = msg.cmd_result.is_lock;
					}
					else
					{
						if (this._select_lock_item.IsPetTypeItem())
						{
							(this._select_lock_item as UserData.PetItem).is_lock = msg.cmd_result.is_lock;
						}
					}
				}
				if (this._item_lock_action != null)
				{
					this._item_lock_action(this._item_icon);
				}
				Hub.user._selected_hero.RefreshSmithGuideMark();
				Hub.user._selected_hero.RefreshPetAcademyGuideMark();
				return this._select_lock_item != null;
			}
			return false;
		}
	}
}
