using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TorsaLio
{
    /// <summary>
    /// Shows and hides a loading overlay with DOTween fades. StartLoading makes the overlay visible
    /// and blocks input. EndLoading unblocks input, fades the image out and, when the fade ends,
    /// deactivates the object.
    /// </summary>
    public class BundleLoading : MonoBehaviour
    {
        public Image          _image;
        public GameObject     _loading_text;

        public float          _start_alpha = 0.8f;
        public float          _start_duration = 0.5f;
        public float          _mid_alpha = 0.4f;
        public float          _end_duration = 0.5f;

        /// <summary>
        /// Holds only the fade-out tween, so a new StartLoading can stop a pending deactivation.
        /// </summary>
        Tweener               _tweener;

        public void StartLoading()
        {
            if (_tweener != null)
            {
                // Killing without completing means OnComplete never fires, so an unfinished
                // fade-out cannot deactivate an overlay that has just been shown again.
                _tweener.Kill(false);
                _tweener = null;
            }

            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, _start_alpha);
            _image.raycastTarget = true;
            _loading_text.SetActive(true);
            gameObject.SetActive(true);
            // Only alpha changes, starting at _start_alpha (0.8 by default) and easing to
            // _mid_alpha (0.4) over _start_duration.
            _image.DOColor(new Color(_image.color.r, _image.color.g, _image.color.b, _mid_alpha), _start_duration);
        }

        public void EndLoading()
        {
            // Input is released right away, before the fade finishes.
            _image.raycastTarget = false;
            _loading_text.SetActive(false);
            _tweener = _image.DOColor(new Color(_image.color.r, _image.color.g, _image.color.b, 0f), _end_duration);
            _tweener.OnComplete(OnComplete);
        }

        void OnComplete()
        {
            gameObject.SetActive(false);
        }
    }
} //namespace TorsaLio
