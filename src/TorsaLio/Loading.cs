/*
 * Shows a loading overlay by activating its object and hides it in StopLoading, which fires the
 * end callback only when the object was active; with self_coroutine it hides itself one frame
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace TorsaLio
{
	public class Loading : MonoBehaviour 
	{
		[SerializeField]
		Image _bg_img;
		
		System.Action _end_delegate;
		public System.Action end_delegate { 
			set { _end_delegate = value; }
		}
		
		IEnumerator PassLoading() {
			yield return null;
			StopLoading();
		}
		
		public void StartLoading(bool show_image, bool self_coroutine = false) {
			this.gameObject.SetActive(true);
			if (self_coroutine) {
				StartCoroutine(PassLoading());
			}
		}
		
		public void StopLoading() {
			if(this.gameObject.activeSelf) {
				this.gameObject.SetActive(false);
				if (_end_delegate != null) {
					_end_delegate();
				}
			}
		}
	}
}
