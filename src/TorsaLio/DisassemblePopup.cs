/*
 * Asks for confirmation before disassembling one equipment item. OpenQuestion loads the prefab
 * under the second canvas. Init fills the first slot with the item's icon and name, sets the texts
 * and registers EscapeClose with the escape manager. OK runs the caller's callback and then
 * destroys the popup. The escape flag decides whether OnDestroy still has to Pop that
 * registration.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ExcelSheetData;
using TorsaLio.UserData;
using TorsaLio.GameServer;

namespace TorsaLio
{
	public class DisassemblePopup : MonoBehaviour
	{
		private const string kBundlePath = "03_town";
		private const string kResourcePath = "pop_disassemble";

		/// <summary>
		/// These arrays are indexed by slot, and Init fills only slot 0.
		/// </summary>
		[SerializeField] private GameObject[] _item_slot_root = default;
		[SerializeField] private Transform[] _item_icon_root = default;
		[SerializeField] private Text[] _item_name_text = default;
        [SerializeField] private Text _title_text = default;
        [SerializeField] private Text _message_text = default;

		private System.Action _click_ok = null;

		private bool _is_escape_close_apply { get; set; }

		/// <summary>
		/// Returns nothing, so the caller hears back only through click_ok, which may be null.
		/// </summary>
		public static void OpenQuestion(EquipmentItem equipment_item, System.Action click_ok = null)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);

			DisassemblePopup popup = obj.GetComponent<DisassemblePopup>();
			popup._click_ok = click_ok;
			popup.Init(equipment_item);
		}

        void Init(EquipmentItem equipment_item)
		{
			_item_slot_root[0].SetActive(true);
			ItemIcon.Create(_item_icon_root[0], equipment_item);
			_item_name_text[0].text = equipment_item.GetName();
            _title_text.text = Hub.GetLang(GlobalText.kItemDisassemble);
            _message_text.text = Hub.GetLang(GlobalText.kConfirmDisassemble);

			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}

		public void OnClickOk()
		{
            if (_click_ok != null)
            {
                _click_ok();
            }

            Destroy(gameObject);
        }

		public void OnClickClose()
		{
			if (_is_escape_close_apply == true)
			{
				EscapeManager.instance.Run();
			}
			else
			{
				RunClose();
			}
		}

        void RunClose()
        {
            Destroy(gameObject);
        }

		void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}

		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

        /// <summary>
        /// Pops only when the popup closes through OK while still registered; EscapeClose clears
        /// the flag first.
        /// </summary>
        private void OnDestroy()
		{
			if (_is_escape_close_apply == true)
				EscapeManager.instance.Pop();
		}

	}
}
