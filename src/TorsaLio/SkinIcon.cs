/*
 * Wraps a skin icon prefab that is loaded from an asset bundle and parented under a caller's
 * transform. Either Create overload stores the click callback, and the second also passes skin
 * data to Init. The remaining public methods switch child objects on or off: the selection mark,
 * the blind overlay and the click collider. A Spine light effect plays on request. Clicks reach
 * the owner through the stored delegate with this icon as the argument.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TorsaLio.GameServer;
using Spine.Unity;

namespace TorsaLio
{
	public class SkinIcon : MonoBehaviour
	{	
		const string kSlotBoxBundlePath = "91_etc";
		const string kResourcePath		= "slot_box_skin";
		
		const string kTooltipBundlePath = "98_popup";
		const string kTooltipPath = "pop_tooltip";
		
		[SerializeField] Image _back_image;
		[SerializeField] Image _icon_image;
		[SerializeField] GameObject _selected_mark_object;
		[SerializeField] GameObject _selected_mark_blind_object;
		[SerializeField] GameObject _myskin;
		[SerializeField] Text _temp_item_num_text;
		[SerializeField] GameObject _collider_click;
		[SerializeField] GameObject _collider_tooltip;
		[SerializeField] GameObject _tooltip;
		[SerializeField] SkeletonAnimation _icon_effect;
        [SerializeField] ItemToolTip _item_tool_tip;

		public delegate void OnClickEvent( SkinIcon item_icon );
		OnClickEvent _click_delegate;
		
		GameObject _tooltip_obj;
		ExcelSheetData.item_equip_modelData _skindata;

		public ExcelSheetData.item_equip_modelData SkinData 
		{
			set 
			{
				_skindata = value;
			}

			get 
			{
				return _skindata;
			}
		}

		bool myskin = false;
		public bool MySkin 
		{
			set 
			{
				myskin = value;
			}

			get 
			{
				return myskin;
			}
		}

		/// <summary>
		/// Parents with worldPositionStays false so the prefab keeps its authored local layout
		/// under the new parent. If the load yields no GameObject, the cast gives null and
		/// SetParent throws. GetComponent assumes the prefab carries a SkinIcon.
		/// </summary>
		public static SkinIcon Create(Transform parent, OnClickEvent click_delegate)
		{
			GameObject obj = AssetBundleManager.Load( kSlotBoxBundlePath, kResourcePath ) as GameObject;
			obj.transform.SetParent(parent, false);

			SkinIcon skin = obj.GetComponent<SkinIcon>();
			skin._click_delegate = click_delegate;
			return skin;
		}
		
		/// <summary>
		/// myskin defaults to false when omitted.
		/// </summary>
		public static SkinIcon Create(Transform parent, ExcelSheetData.item_equip_modelData skindata , OnClickEvent click_delegate, bool myskin = false )
		{
			SkinIcon skin = SkinIcon.Create(parent, click_delegate);
			skin.Init( skindata, myskin );
			return skin;
		}

		public void Init( ExcelSheetData.item_equip_modelData skindata , bool myskin ) 
		{
		}

		public void IconEffect()
		{
			// Activates the effect before setting the animation, and the object stays active
			// afterwards.
			_icon_effect.gameObject.SetActive(true);
			// Track 0 with loop false, so "icon_light" plays once per call.
			_icon_effect.state.SetAnimation( 0, "icon_light", false );
		}	

		public void OnClick()
		{
			// With no delegate set, a click does nothing.
			if( _click_delegate != null )
			{
				_click_delegate( this );
			}
		}

        public void SelectMark(bool mark)
        {
            _selected_mark_object.gameObject.SetActive(mark);
        }

        public void SelectBlind(bool blind)
        {
			_selected_mark_blind_object.SetActive( blind );
        }

        public void SelectSelfMark()
        {
            // Toggles from the current activeSelf, so two calls restore the original state.
            _selected_mark_object.gameObject.SetActive(!_selected_mark_object.activeSelf);
        }

		public void SelectCollider(bool collider)
		{
			_collider_click.SetActive( collider );
		}

		public void OnClickPressTooltip()
		{
		}

		public void OnClickReleaseTooltip()
		{
		}
	}
}
