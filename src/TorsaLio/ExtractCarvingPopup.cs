/*
 * Asks the player to confirm spending rubies and a consumable on an equipment item. Open loads the
 * prefab under the second canvas's popup layer, stores an optional callback and calls Init. Init
 * shows the item and both costs as owned/required, and pushes EscapeClose. OK checks the ruby
 * balance, then the consumable balance, and shows a toast on the first shortfall. If both are
 * covered, it runs the callback and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ExtractCarvingPopup : MonoBehaviour
	{
		const string kBundlePath = "03_town";
		const string kResourcePath = "pop_extract_carving";

		public static void Open(UserData.EquipmentItem carving_item, int use_ruby, int use_consumable_count, System.Action click_ok = null)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			var popup = obj.GetComponent<ExtractCarvingPopup>();
			popup._click_ok = click_ok;
			popup.Init(carving_item, use_ruby, use_consumable_count);
		}

		[SerializeField] Transform _icon_transform;
		[SerializeField] Text _item_name;
		[SerializeField] Text _item_desc;
		[SerializeField] Text _ruby_cost_text;
		[SerializeField] Text _consumable_cost_text;

		int _use_ruby;
		int _use_consumable_count;
		uint _have_consumable_count;

		/// <summary>
		/// When this is null, OK only checks the costs and then closes.
		/// </summary>
		System.Action _click_ok = null;

		void Init(UserData.EquipmentItem carving_item, int use_ruby, int use_consumable_count)
        {
            ItemIcon.Create(_icon_transform, carving_item);
			string special_option_desc;
			bool special_option_open;
			carving_item.GetSpecialOptionInfo(out special_option_desc, out special_option_open, true);
			_item_name.text = carving_item.GetName();
			_item_desc.text = special_option_desc;
			_use_ruby = use_ruby;
			_use_consumable_count = use_consumable_count;
			// The consumable balance is read once here and reused by OnClickOk, whereas the ruby
			// balance is read again when OK is pressed.
			_have_consumable_count = Hub.user.pstone;
			// The owned amount turns red when it is short. For example, 80 rubies against a cost
			// of 100 shows 80 in red before "/100".
			if (_use_ruby > Hub.user.ruby)
			{
				_ruby_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", Hub.user.ruby, _use_ruby);
			}
			else
			{
				_ruby_cost_text.text = string.Format("{0:n0}/{1:n0}", Hub.user.ruby, _use_ruby);
			}
			if ((uint)_use_consumable_count > _have_consumable_count)
			{
				_consumable_cost_text.text = string.Format("<color=red>{0:n0}</color>/{1:n0}", _have_consumable_count, _use_consumable_count);
			}
			else
			{
				_consumable_cost_text.text = string.Format("{0:n0}/{1:n0}", _have_consumable_count, _use_consumable_count);
			}
			// BACK KEY CLOSE
			_is_escape_close_apply = true;
			EscapeManager.instance.Push(EscapeClose);
		}

		public void OnClickOk()
		{
			if (_use_ruby > Hub.user.ruby)
            {
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kAlertNoMoney));
				return;
			}
			else if ((uint)_use_consumable_count > _have_consumable_count)
            {
				ToastPopup.Open(Hub.GetLang(ExcelSheetData.GlobalText.kNoticeNotEnoughPstone));
				return;
			}

			// The callback runs before Destroy, so it executes while the popup still exists.
			if (_click_ok != null)
            {
				_click_ok();
            }
			Destroy(gameObject);
		}

		bool _is_escape_close_apply
		{
			get;
			set;
		}
		public void OnClickClose()
		{
			if (_is_escape_close_apply)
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

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		/// <summary>
		/// Pops the escape handler whenever the popup is destroyed without EscapeClose having run,
		/// including after OK.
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
