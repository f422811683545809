/*
 * Builds one slot in a guild emblem picker and reports taps to a callback the caller supplies.
 * Create loads and parents the slot asset, stores the callback and runs Init at once. Init loads
 * the emblem sprite and name, then shows either the owned button or the buy button with a currency
 * icon and price. Ownership depends on the emblem's currency type and on the selected hero's list
 * of emblem IDs.
 */
namespace TorsaLio
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildIcon : MonoBehaviour
    {
        public delegate void OnClickEvent(GuildIcon guild_icon);

        private const string kSlotBoxBundlePath = "98_popup";
        private const string kResourcePath = "list_guild_slot_icon";

        [SerializeField]
        Image _guild_icon;

        [SerializeField]
        GameObject _have_icon_btn;

        [SerializeField]
        GameObject _buy_icon_btn;

        [SerializeField]
        Image _buy_icon;

        [SerializeField]
        Text _buy_icon_cost;

        [SerializeField]
        Text _buy_icon_name;

        OnClickEvent _click_delegate = null;

        ExcelSheetData.guild_iconData _guild_icon_data;

        public ExcelSheetData.guild_iconData GetGuildIconData()
        {
            return _guild_icon_data;
        }

        void Start()
        {
            Hub.game_world.OnRuntimeLoadedInScene(gameObject);

            AssetBundleManager.TextFontRefresh(gameObject);
        }

        public static GuildIcon Create(Transform parent, ExcelSheetData.guild_iconData guild_icon_info, OnClickEvent click_delegate)
        {
            GameObject instance = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath) as GameObject;
            instance.transform.SetParent(parent, false);

            GuildIcon guild_icon = instance.GetComponent<GuildIcon>();
            guild_icon._click_delegate = click_delegate;
            guild_icon.Init(guild_icon_info);

            return guild_icon;
        }

        void Init(ExcelSheetData.guild_iconData guild_icon_info)
        {
            _guild_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetGuildIconBundlePath(), guild_icon_info.IconFile);

            _guild_icon_data = guild_icon_info;
            _buy_icon_name.text = _guild_icon_data.Name;

            // An emblem whose currency is kNone counts as owned without checking the hero's list.
            if (_guild_icon_data.CurrencyType == ExcelSheetData.CurrencyType.kNone)
            {
                _have_icon_btn.SetActive(true);
                _buy_icon_btn.SetActive(false);
            }
            else
            {
                bool have_icon = false;
                List<int> icon_list = Hub.user._selected_hero._guild_icon_list;
                // A linear scan with no early exit: a match anywhere, even a repeated one, only
                // sets the flag. An empty list leaves the emblem unowned.
                for (int i = 0; i < icon_list.Count; i++)
                {
                    if (icon_list[i] == guild_icon_info.ID)
                    {
                        have_icon = true;
                    }
                }

                if (have_icon == true)
                {
                    _have_icon_btn.SetActive(true);
                    _buy_icon_btn.SetActive(false);
                }
                else
                {
                    _have_icon_btn.SetActive(false);
                    _buy_icon_btn.SetActive(true);

                    // The money sprite is picked from the emblem's CurrencyType, so the price
                    // appears next to the matching currency icon.
                    _buy_icon.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetProductIconBundlePath(),
                        AssetBundlePath.GetMoneyIconPath(guild_icon_info.CurrencyType));
                    // "n0" rounds to whole numbers and adds group separators in the current
                    // culture, e.g. 12000 shows as "12,000".
                    _buy_icon_cost.text = guild_icon_info.Price.ToString("n0");
                }
            }
        }

        public void OnClickIcon()
        {
            // The callback receives this slot, so the caller can read the sheet entry through
            // GetGuildIconData.
            if (_click_delegate != null)
            {
                _click_delegate(this);
            }
        }
    }
}
