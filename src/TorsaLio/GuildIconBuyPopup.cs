/*
 * Confirmation popup for a single guild icon, opened either to buy it with its price shown or to
 * switch to it with the price hidden. Both static openers load the prefab, parent it under the
 * popup canvas and store the caller's callback. They also register EscapeClose with the
 * EscapeManager before filling the fields. Pressing the icon runs the callback with the popup
 * itself, so the caller can read GetGuildIconInfo, and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class GuildIconBuyPopup : MonoBehaviour
	{
		private const string kBundlePath = "98_popup";
		private const string kResourcePath = "pop_guild_buy_icon";

		[SerializeField] private Text				  _title;
		[SerializeField] private Image				  _icon;
		[SerializeField] private Text				  _name;
		[SerializeField] private Text				  _desc;
		[SerializeField] private GameObject			  _price_object;
		[SerializeField] private Image				  _price_icon;
		[SerializeField] private Text				  _price_cost; 

		public delegate void OnClickEvent(GuildIconBuyPopup guild_iconbuy_popup);
		/// <summary>
		/// Invoked from OnClickIcon with this popup. It may be null, in which case confirming just
		/// closes.
		/// </summary>
		private OnClickEvent _click_delegate = null;

		private ExcelSheetData.guild_iconData _guild_icon_info = null;

		private EscapeManager _escape_manager { get; set; }
		private bool _is_escape_close_apply { get; set; }

		//====================================================================================
		public ExcelSheetData.guild_iconData GetGuildIconInfo() { return _guild_icon_info; }

		//====================================================================================
		private void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}
		//====================================================================================
		public static GuildIconBuyPopup OpenBuy(ExcelSheetData.guild_iconData guild_icon_info, OnClickEvent click_delegate)
		{
			GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GuildIconBuyPopup popup = go.GetComponent<GuildIconBuyPopup>();
			popup._click_delegate = click_delegate;
			// The escape flag is set and the handler pushed before Init_Buy, matching the close
			// logic in OnClickClose and OnDestroy.
			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);
			popup.Init_Buy(guild_icon_info);
			
			return popup;
		}

		public static GuildIconBuyPopup OpenChange(ExcelSheetData.guild_iconData guild_icon_info, OnClickEvent click_delegate)
		{
			GameObject go = AssetBundleManager.Load(kBundlePath, kResourcePath, false) as GameObject;
			go.transform.SetParent(GameObject.Find("UI/Canvas2/max_size_guide/Canvas/Popup").transform, false);
			GuildIconBuyPopup popup = go.GetComponent<GuildIconBuyPopup>();
			popup._click_delegate = click_delegate;
			// Same registration as OpenBuy; the two openers differ only in which Init fills the
			// fields.
			popup._is_escape_close_apply = true;
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);
			popup.Init_Change(guild_icon_info);
			return popup;
		}
		//====================================================================================
		private void Init_Buy(ExcelSheetData.guild_iconData guild_icon_info)
		{
			_guild_icon_info = guild_icon_info;
			
			_title.text = Hub.GetLang(ExcelSheetData.GlobalText.kButtonBuyGuildIcon);
			// IconFile names a sprite inside the guild-icon bundle, while the price sprite below
			// comes from the product-icon bundle, keyed by currency type.
			_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildIconBundlePath(), guild_icon_info.IconFile);
			_name.text = guild_icon_info.Name;
			_desc.text = Hub.GetLang(ExcelSheetData.GlobalText.kConfirmIconPurchase);
			_price_object.SetActive(true);
			_price_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(), AssetBundlePath.GetMoneyIconPath(guild_icon_info.CurrencyType));
			// Formats with thousands separators, at most one decimal digit, and no trailing zero
			// fraction; for example, 12000 gives 12,000.
			_price_cost.text = string.Format("{0:#,0.#}", guild_icon_info.Price);
		}

		private void Init_Change(ExcelSheetData.guild_iconData guild_icon_info)
		{
			_guild_icon_info = guild_icon_info;
			
			_title.text = Hub.GetLang(ExcelSheetData.GlobalText.kButtonChangeGuildIcon);
			_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildIconBundlePath(), guild_icon_info.IconFile);
			_name.text = guild_icon_info.Name;
			_desc.text = Hub.GetLang(ExcelSheetData.GlobalText.kConfirmIconChange);
			// Changing to an icon shows no cost, so the whole price block is hidden.
			_price_object.SetActive(false);
		}
		//====================================================================================
		public void OnClickIcon()
		{
			if (_click_delegate != null) {
				// The callback runs before the close, so it still sees this popup and its icon
				// data intact.
				_click_delegate(this);
			}

			OnClickClose();
		}
		//====================================================================================
		public void OnClickClose()
		{
			if (_is_escape_close_apply) {
				// While the escape handler is registered, closing goes through the manager;
				// otherwise the popup is destroyed directly.
				EscapeManager.instance.Run();
			} else {
				RunClose();
			}
		}
		//====================================================================================
		private void RunClose()
		{
			Destroy(gameObject);
		}
		//====================================================================================
		private void EscapeClose()
		{
			// Clears the flag so that OnDestroy skips Pop once this handler has run.
			_is_escape_close_apply = false;
			RunClose();
		}
		//====================================================================================
        private void OnDestroy()
        {
            // Pops only if the popup is destroyed without EscapeClose having run.
            if (_is_escape_close_apply) {
                EscapeManager.instance.Pop();
            }
        }
    }
}
