/*
 * Shows fashion models for the selected equipment slot. Start attaches as a stub and sends an
 * enter request. Its reply stores the owned model ids and rebuilds the tab, which clears the
 * selection. Buy, equip and rollback requests act on the worn item of that slot, and each
 * successful reply updates user data and re-enters the store to redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TorsaLio.UserData;
using TorsaLio.GameServer;

namespace TorsaLio
{
	// 패션 상점: 부위별 외형 모델 목록, 산 외형을 착용 장비에 입히기/되돌리기, 외형 사기.
	public class FashionStoreScene : BaseScene, GameServer.Stub
	{
		[SerializeField] private GameObject[] _tab_objs;
		[SerializeField] private Transform _model_content;
		[SerializeField] private Text _model_name_text;
		[SerializeField] private Text _price_text;
		[SerializeField] private GameObject _buy_button;
		[SerializeField] private GameObject _equip_button;
		[SerializeField] private GameObject _rollback_button;

		private UserData.Hero _hero;
		private ExcelSheetData.ItemType _select_type = ExcelSheetData.ItemType.kHelmet;
		/// <summary>
		/// Ids of models the user owns; this decides buy versus equip.
		/// </summary>
		private List<int> _released_model_id_list = new List<int>();
		private List<SkinIcon> _skin_icons = new List<SkinIcon>();
		private ExcelSheetData.item_equip_modelData _select_model;

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
			Hub.game_proxy.AttachStub(this);

			_hero = Hub.user._selected_hero;
			Hub.game_proxy.EnterFashionStore();
		}

		private void Update()
		{
			EscapeManager.instance.UpdateSceneBackKey();
		}

		private void OnDestroy()
		{
			Hub.game_proxy.DetachStub(this);
		}

		// 부위의 외형 모델 (내 직업, 출시된 것)
		public static List<ExcelSheetData.item_equip_modelData> GetModelList(ExcelSheetData.ClassType class_type, ExcelSheetData.ItemType item_type)
		{
			List<ExcelSheetData.item_equip_modelData> list = new List<ExcelSheetData.item_equip_modelData>();
			foreach (var pair in Hub.data_mgr.GetEquipModelDataList())
			{
				// Lists models that are released (Release above 0) and match the class and slot,
				// in the data table's order.
				if (pair.Value.Release > 0 && pair.Value.Class == class_type && pair.Value.ItemType == item_type)
					list.Add(pair.Value);
			}
			return list;
		}

		// 외형을 입힐 장비: 지금 프리셋에 착용한 같은 부위 장비
		public static EquipmentItem GetEquipItem(UserData.Hero hero, ExcelSheetData.ItemType item_type)
		{
			foreach (var pair in hero._item_inventory)
			{
				// Returns the first item in the active preset with this slot type, or null if that
				// slot is empty.
				if (pair.Value.IsActivePreset() && pair.Value.GetItemType() == item_type)
					return pair.Value;
			}
			return null;
		}

		public void OnClickTab(int item_type)
		{
			_select_type = (ExcelSheetData.ItemType)item_type;
			for (int i = 0; i < _tab_objs.Length; i++)
				_tab_objs[i].SetActive(i == item_type - (int)ExcelSheetData.ItemType.kHelmet);

			for (int i = 0; i < _skin_icons.Count; i++)
				Destroy(_skin_icons[i].gameObject);
			_skin_icons.Clear();

			foreach (ExcelSheetData.item_equip_modelData model in GetModelList(_hero._hero_data.Class, _select_type))
				_skin_icons.Add(SkinIcon.Create(_model_content, model, OnClickModel, _released_model_id_list.Contains(model.ID)));

			SelectModel(null);
		}

		private void OnClickModel(SkinIcon skin_icon)
		{
			// The icon's index is looked up in a freshly built model list; this relies on
			// GetModelList giving the same order that built the icons.
			int index = _skin_icons.IndexOf(skin_icon);
			List<ExcelSheetData.item_equip_modelData> list = GetModelList(_hero._hero_data.Class, _select_type);
			SelectModel(index >= 0 && index < list.Count ? list[index] : null);
			for (int i = 0; i < _skin_icons.Count; i++)
				_skin_icons[i].SelectMark(i == index);
		}

		private void SelectModel(ExcelSheetData.item_equip_modelData model)
		{
			_select_model = model;
			// Owned means the model id is in the owned list from the last enter reply.
			bool is_owned = model != null && _released_model_id_list.Contains(model.ID);
			EquipmentItem equip_item = GetEquipItem(_hero, _select_type);

			_model_name_text.text = model != null ? model.Name : "";
			// Only a model that is not owned shows a price and the buy button.
			_price_text.text = model != null && is_owned == false ? ((int)model.Price).ToString("n0") : "";
			_buy_button.SetActive(model != null && is_owned == false);
			// Equip shows only for an owned model when the slot has a worn item that does not
			// already use this model.
			_equip_button.SetActive(is_owned && equip_item != null && equip_item.model_id != model.ID);
			// Rollback shows whenever the worn item has any model set, whether or not a model is
			// selected.
			_rollback_button.SetActive(equip_item != null && equip_item.model_id > 0);
		}

		public void OnClickBuy()
		{
			if (_select_model == null)
				return;
			// Money is checked before the confirm popup, so a short balance only shows a toast.
			if (ShopPopup.GetHaveMoney(_select_model.RemodelCostType) < (long)_select_model.Price)
			{
				ToastPopup.Open(Hub.GetLang(ShopPopup.GetNotEnoughText(_select_model.RemodelCostType)));
				return;
			}
			GeneralPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kBuyCheckMsg), Hub.GetLang(ExcelSheetData.GlobalText.kConfirm),
				Hub.GetLang(ExcelSheetData.GlobalText.kCancel), () => Hub.game_proxy.BuyFashionProduct(_select_model.ID));
		}

		public void OnClickEquip()
		{
			EquipmentItem equip_item = GetEquipItem(_hero, _select_type);
			if (_select_model != null && equip_item != null)
				Hub.game_proxy.EquipFashionModel(_select_model.ID, equip_item.item_id);
		}

		public void OnClickRollback()
		{
			EquipmentItem equip_item = GetEquipItem(_hero, _select_type);
			if (equip_item != null)
				Hub.game_proxy.RollbackFashion(equip_item.item_id);
		}

		public bool ProcessReceivedMessage(ResponseMessage msg)
		{
			// Relies on the fashion reply ids lying in one range from kEnterFashionStore to
			// kEquipFashionModel.
			if (msg.rmi_id < RmiID.kEnterFashionStore || msg.rmi_id > RmiID.kEquipFashionModel)
				return false;

			if (msg.error_code != Error.kSuccess)
			{
				NoticePopup.OpenError((int)msg.error_code, msg.error_msg, null);
				return true;
			}

			if (msg.rmi_id == RmiID.kEnterFashionStore)
			{
				_hero.SetClearAchievement(msg.cmd_result.released_model_id_list);
				_released_model_id_list = msg.cmd_result.released_model_id_list ?? new List<int>();
				// Rebuilding the current tab refreshes the icons' owned state and resets the
				// selection.
				OnClickTab((int)_select_type);
				return true;
			}

			if (msg.cmd_result.user != null)
				Hub.user.SetUserInfo(msg.cmd_result.user, true);
			if (msg.cmd_result.item_inventory != null)
				_hero.ChangeInventory(msg.cmd_result.item_inventory);
			if (msg.rmi_id == RmiID.kBuyFashionProduct)
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kBuySuccess));
			// Re-entering fetches the owned list again, so the buttons update after buy, equip or
			// rollback.
			Hub.game_proxy.EnterFashionStore();
			return true;
		}
	}
}
