/*
 * Fades a scrollbar's graphics in while the user drags and out when the drag ends, using DOTween
 * color tweens. Start stores each graphic's color and makes it transparent. Each drag event kills
 * the running tweens before starting new ones, so a fade in and a fade out never run at the same
 * time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TorsaLio
{
	public class ScrollBarAutoHide : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
	{
		[SerializeField]
		private GameObject _scrollbar;

		/// <summary>
		/// One tween per graphic, at the same index as in _graphics and _origin_color.
		/// </summary>
		private Tweener[] _tweener_array;

		private Graphic[] _graphics;

		private Color[] _origin_color;

		private void Start()
		{
			if (_scrollbar != null)
			{
				_graphics = _scrollbar.GetComponentsInChildren<Graphic>();
				if (_graphics != null)
				{
					_origin_color = new Color[_graphics.Length];
					_tweener_array = new Tweener[_graphics.Length];
					for (int i = 0; i < _graphics.Length; i++)
					{
						_origin_color[i] = _graphics[i].color;
						_graphics[i].color = new Color(_origin_color[i].r, _origin_color[i].g, _origin_color[i].b, 0f);
					}
				}
			}
		}

		/// <summary>
		/// Fades every graphic back to its stored color over 0.5 s.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (!(_scrollbar != null) || _graphics == null)
			{
				return;
			}
			for (int i = 0; i < _tweener_array.Length; i++)
			{
				if (_tweener_array[i] != null)
				{
					_tweener_array[i].Kill();
				}
			}
			for (int j = 0; j < _graphics.Length; j++)
			{
				_tweener_array[j] = _graphics[j].DOColor(_origin_color[j], 0.5f);
				_tweener_array[j].SetEase(Ease.OutExpo);
			}
		}

		/// <summary>
		/// Fades every graphic to alpha 0 over 1 s, keeping its RGB.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData)
		{
			if (!(_scrollbar != null) || _graphics == null)
			{
				return;
			}
			for (int i = 0; i < _tweener_array.Length; i++)
			{
				if (_tweener_array[i] != null)
				{
					_tweener_array[i].Kill();
				}
			}
			for (int j = 0; j < _graphics.Length; j++)
			{
				_tweener_array[j] = _graphics[j].DOColor(new Color(_origin_color[j].r, _origin_color[j].g, _origin_color[j].b, 0f), 1f);
				_tweener_array[j].SetEase(Ease.InExpo);
			}
		}
	}
}
