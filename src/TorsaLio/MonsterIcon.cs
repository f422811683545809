/*
 * Builds a clickable monster thumbnail from a bundle prefab and fills it from monster table data.
 * It also computes a battle-power figure from an encoded level value. Create loads, parents and
 * initializes the icon in one call. EmptyCreate gives a placeholder with no monster data and every
 * attack-type marker hidden.
 */
using ExcelSheetData;
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class MonsterIcon : MonoBehaviour
	{
		private const string kSlotBoxBundlePath = "91_etc";
		private const string kResourcePath = "monster_icon";

		[Header("[thumbnail]")]
		[SerializeField] private Image _back_image;
		[SerializeField] private Image _icon_image;
		[SerializeField] private GameObject _select_mark;
		[SerializeField] private GameObject _boss_object;
		/// <summary>
		/// Indexed by attack type: Init shows only the entry whose index equals the monster's
		/// AttackType.
		/// </summary>
		[SerializeField] private GameObject[] _icon_properties;

		private OnClickEvent _click_delegate;
		public delegate void OnClickEvent(MonsterIcon monster_icon);

		public monsterData _monster_data { get; set; }

		public int _monster_lv { get; set; }

		public static MonsterIcon Create(Transform parent, int data_id, int level, OnClickEvent click_delegate = null, bool boss = false)
		{
			GameObject monster_icon_prefab = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
			// Passing false keeps the prefab's local position, rotation and scale instead of
			// preserving its world placement under the new parent.
			monster_icon_prefab.transform.SetParent(parent, false);
			MonsterIcon monster_icon = monster_icon_prefab.GetComponent<MonsterIcon>();
			monster_icon._click_delegate = click_delegate;
			monster_icon.Init(data_id, level, boss);
			return monster_icon;
		}

		public static MonsterIcon EmptyCreate(Transform parent, OnClickEvent click_delegate)
		{
			GameObject monster_icon_prefab = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;
			monster_icon_prefab.transform.SetParent(parent, false);
			MonsterIcon monster_icon = monster_icon_prefab.GetComponent<MonsterIcon>();
			monster_icon._click_delegate = click_delegate;

			for (int i = 0; i < monster_icon._icon_properties.Length; i++)
			{
				monster_icon._icon_properties[i].SetActive(false);
			}

			return monster_icon;
		}

		public void Init(int data_id, int level, bool boss)
		{
			_monster_data = Hub.data_mgr.GetMonsterData(data_id);
			_monster_lv = level;

			_icon_image.sprite = AssetBundleManager.LoadSprite(AssetBundlePath.GetEnemyIconBundlePath(), _monster_data.File);
			_boss_object.SetActive(boss);

			SetSelectMark(false);

			// If AttackType is negative or not less than the array length, every marker ends up
			// hidden.
			for (int index = 0; index < _icon_properties.Length; ++index)
			{
				if (_monster_data.AttackType == index)
				{
					_icon_properties[index].SetActive(true);
				}
				else
				{
					_icon_properties[index].SetActive(false);
				}
			}
		}

		public void SetSelectMark(bool active)
		{
			_select_mark.SetActive(active);
		}

		public float GetBattlePower()
		{
			// _monster_lv packs an id in multiples of 1000 plus a level below 1000: 12035 splits
			// into level 35 and level-table id 12000.
			int lv = _monster_lv % 1000;
			int monster_data_id = _monster_lv - lv;

			monster_LVData monster_LV = Hub.data_mgr.GetMonsterLvData(monster_data_id);
			globalData global = Hub.data_mgr.GetGlobalData();

			return monster_LV.Balance * (1.0f + global.MonsterLvAdd * lv);
		}

		public string GetBattlePowerText()
		{
			// Adds thousands separators and keeps at most one decimal: 12345.67 becomes "12,345.7"
			// in a culture that groups with commas.
			return string.Format("{0:#,0.#}", GetBattlePower());
		}

		public void OnClick()
		{
			if (_click_delegate != null)
			{
				_click_delegate(this);
			}
		}
	}
}
