/*
 * Shows an equipment item's full details after an extraction. Open loads the prefab, sets the
 * escape flag, calls Init and pushes EscapeClose. Init fills in the icon with its upgrade effect,
 * the name, the grade, the two main stats, the three random options and the special option. Each
 * option's head icon is tinted with the colour the item supplies.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ExtractCarvingResultPopup : MonoBehaviour
	{
		const string kBundlePath = "03_town";
		const string kResourcePath = "pop_extract_carving_result";

		public static ExtractCarvingResultPopup Open(UserData.EquipmentItem equipment_item)
		{
			GameObject obj = AssetBundleManager.Load(kBundlePath, kResourcePath) as GameObject;
			obj.transform.SetParent(GameObject.Find("UI/Canvas/max_size_guide/Canvas/Popup").transform, false);
			var popup = obj.GetComponent<ExtractCarvingResultPopup>();
			// The flag is set and the handler pushed here rather than in Init. OnDestroy pops the
			// handler unless EscapeClose has already cleared the flag.
			popup._is_escape_close_apply = true;
			popup.Init(equipment_item);
			popup._escape_manager = EscapeManager.instance;
			popup._escape_manager.Push(popup.EscapeClose);
			return popup;
		}

		[SerializeField] Transform _icon_transform;
		[SerializeField] Text _item_name_text;
		[SerializeField] Text _grade_text;
		[SerializeField] Text[] _stat_name_text;
		[SerializeField] Text[] _stat_value_text;
		[SerializeField] Image[] _random_option_head_icon;
		[SerializeField] Text[] _random_option_text;
		[SerializeField] Image _static_option_head_icon;
		[SerializeField] Text _static_option_text;

		void Init(UserData.EquipmentItem equipment_item)
		{
			// Icon
			var icon = ItemIcon.Create(_icon_transform, equipment_item);
			icon.PlayUpgradeFX();
			
			_item_name_text.text = equipment_item.GetName();
			_grade_text.text = UserData.ItemBase.GetGradeText(equipment_item.GetItemGradeType());


			//main stat

			string[] stat_name = new string[2];
			string[] stat_value = new string[2];
			string[] stat_stat_value = new string[2];
			equipment_item.GetMainStatInfo(stat_name, stat_value, stat_stat_value);
			for (int i = 0; i < 2; ++i)
			{
				_stat_name_text[i].text = stat_name[i];
				_stat_value_text[i].text = stat_value[i];
			}

			// random option

			string[] random_desc = new string[3];
			bool[] random_is_open = new bool[3];
			// Passing a colour array makes the item fill one colour per slot, and these colours
			// are applied to the option head icons.
			Color[] random_option_color = new Color[3];
			equipment_item.GetRandomOptionInfo(random_desc, random_is_open, random_option_color);
			for (int i = 0; i < 3; ++i)
			{
				_random_option_text[i].text = random_desc[i];
				_random_option_head_icon[i].color = random_option_color[i];
			}

			// special option
			string special_option_desc;
			bool special_option_open;
			// The return value of GetSpecialOptionInfo is the colour used for the special option's
			// head icon.
			var special_color = equipment_item.GetSpecialOptionInfo(out special_option_desc, out special_option_open);
			_static_option_text.text = special_option_desc;
			_static_option_head_icon.color = special_color;
		}

		void Start()
		{
			Hub.game_world.OnRuntimeLoadedInScene(gameObject);
		}

		EscapeManager _escape_manager
		{
			get;
			set;
		}
		bool _is_escape_close_apply
		{
			get;
			set;
		}

		void OnDestroy()
		{
			if (_is_escape_close_apply)
			{
				EscapeManager.instance.Pop();
			}
		}

		/// <summary>
		/// While the handler is registered, closing goes through EscapeManager.Run. Otherwise the
		/// popup is destroyed directly.
		/// </summary>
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

		private void RunClose()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// Clears the flag before destroying so that OnDestroy does not call Pop.
		/// </summary>
		private void EscapeClose()
		{
			_is_escape_close_apply = false;
			RunClose();
		}
	}
}
