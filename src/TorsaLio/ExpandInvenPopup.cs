/*
 * Holds constants and serialized UI references for an inventory-expansion confirmation popup,
 * along with its slot type and an escape flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ExpandInvenPopup : MonoBehaviour
	{
		const string kBundlePath = "03_town";
		const string kResourcePath = "pop_check_buy";
        const string kCheckPath = "7_ui/03_town/img/img2_inven/bt_icon_commit";
        const string kGemBundlePath = "91_etc";
		const string kGemPath = "icon_ruby";

		/// <summary>
		/// These mirror the first four values of ExpendInventoryPopup.SlotType, but it is a
		/// separate type and does not convert to it implicitly.
		/// </summary>
		public enum SlotType
		{
			kEquipmentItemInventory,
			kConsumableItemInventory,
			kPetItemInvantory,
			kItemPreset,
		}
		[SerializeField] Text _title_text;
		[SerializeField] Text _question_text;
		[SerializeField] Text _ruby_desc_text;
		[SerializeField] Text _ruby_num_text;
		[SerializeField] Image _ok_btn_check_img;
		[SerializeField] Text _ok_btn_text;

		// 참조 데이터 ( 인벤 확장 패킷에 필요한 정보 )
		SlotType _type;

		// BACK KEY CHECK
		bool _is_escape_cancel_apply
		{
			get;
			set;
		}
	}
}
