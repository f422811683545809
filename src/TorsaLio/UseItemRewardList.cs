/*
 * Builds one reward row for an item-use result, with a name, an icon and a count. Create loads the
 * row prefab, parents it under the given transform without keeping world position, and calls Init.
 * Init takes the name and icon from the first source present: the equipment item, then the pet
 * item, then the plain data ID.
 */
using UnityEngine;
using TorsaLio.GameServer;
using UnityEngine.UI;
using TorsaLio.UserData;
using ExcelSheetData;

namespace TorsaLio
{
	/// <summary>
	/// 
	/// 使用リストアイテムリワード
	/// 
	/// </summary>
	public class UseItemRewardList : MonoBehaviour 
	{
		
		// bundle名.
		private const string kSlotBoxBundlePath = "03_town";
		// リソースパス.
		private const string kResourcePath = "list_useitem_reward";

		/// <summary>アイテム名</summary>
		[SerializeField] private Text _use_item_title;
		/// <summary>アイコン画像</summary>
		[SerializeField] private Image _use_item_reward_image;
		/// <summary>値</summary>
		[SerializeField] private Text _use_item_reward_value;


		// スタート.
		void Start ()
		{
			// Refreshes fonts on the instantiated row once it becomes active.
			AssetBundleManager.TextFontRefresh(this.gameObject);
		}

		/// <summary>
		/// リワードリストの作成.
		/// </summary>
		/// <returns>リワードリスト.</returns>
		public static UseItemRewardList Create(Transform parent, Reward reward_data)
		{
			GameObject obj = AssetBundleManager.Load(kSlotBoxBundlePath, kResourcePath, false) as GameObject;

			obj.transform.SetParent(parent, false);

			UseItemRewardList data = obj.GetComponent<UseItemRewardList>();

			data.Init(reward_data);

			return data;
		}

		// アイテムリワードの初期化.
		void Init(Reward reward_data)
		{

			// Each branch below assigns this, so the thumbnail call after the branches always has
			// an icon.
			ItemIcon item_icon;
			// An equipment item takes precedence over a pet item, and a pet item over the bare
			// data_id.
			if (reward_data.equipment_item != null)
			{
				// 名前の設定.
				itemData equipment_item = Hub.data_mgr.GetItemData(reward_data.equipment_item.data_id);
				_use_item_title.text = equipment_item.Name;

				// アイコン設定.
				item_icon = ItemIcon.Create(_use_item_reward_image.transform, reward_data.equipment_item);
			}
			else if (reward_data.pet_item != null)
			{
				// 名前の設定.
				itemData pet_item = Hub.data_mgr.GetItemData(reward_data.pet_item.data_id);
				_use_item_title.text = pet_item.Name;

				// アイコン設定.
				item_icon = ItemIcon.Create(_use_item_reward_image.transform, reward_data.pet_item);
			}
			else
			{
				// 名前の設定.
				itemData data = Hub.data_mgr.GetItemData(reward_data.data_id);
				_use_item_title.text = data.Name;

				// アイコン設定.
				item_icon = ItemIcon.Create(_use_item_reward_image.transform, reward_data.data_id);
			}
			item_icon.SetActiveNewThumbnail(false);

			// 個数の設定.
			_use_item_reward_value.text = string.Format("x{0}",reward_data.num);
		}
	}
}
