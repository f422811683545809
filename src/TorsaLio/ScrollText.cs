/*
 * Scrolls a UI Text sideways in an endless DOTween loop when the text is wider than this object's
 * RectTransform, and leaves it still otherwise. SetText starts the Scroll coroutine, which hides
 * the text, waits for the end of the frame, then measures and tweens it. Start does the same for
 * the already-set text when _auto_start is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TorsaLio
{
    public class ScrollText : MonoBehaviour
    {
        [SerializeField]
        Text _text;

        [SerializeField]
        bool _auto_start;

        bool _has_origin_pos;
        Vector3 _origin_pos;

        private void Start()
        {
            if (_auto_start)
            {
                SetText(_text.text);
            }
        }

        public void SetText(string text)
        {
            StartCoroutine(Scroll(text));
        }

        IEnumerator Scroll(string text)
        {
            _text.text = text;

            Color origin_color = _text.color;
            // Alpha 0 hides the new text until it has been measured and placed; both branches
            // restore the original colour.
            _text.color = new Color(origin_color.r, origin_color.g, origin_color.b, 0.0f);

            // Waiting for the end of the frame lets the UI layout resize the text before its width
            // is read.
            yield return new WaitForEndOfFrame();

            RectTransform container_rect_tr = gameObject.GetComponent<RectTransform>();
            RectTransform rect_tr = _text.rectTransform;
            // DOKill stops the tween from an earlier call, and the position is reset to the first
            // recorded origin, so repeated SetText calls do not drift.
            rect_tr.DOKill();
            if (!_has_origin_pos)
            {
                _origin_pos = rect_tr.localPosition;
                _has_origin_pos = true;
            }
            rect_tr.localPosition = _origin_pos;
            float container_rect_x = container_rect_tr.rect.size.x;
            float rect_x = rect_tr.rect.size.x;

            if (rect_x > container_rect_x)
            {
                float s_time = 70f; // 텍스트길이와 상관없는 스크롤 스피드

                // Example: a 400-wide text in a 200-wide container starts at origin + 200, moves
                // to origin + 200 - (400 + 100 + 10) = origin - 310, then restarts. SetSpeedBased
                // makes 70 a speed in units per second rather than a duration.
                rect_tr.localPosition = new Vector3(rect_tr.localPosition.x + rect_x * 0.5f, rect_tr.localPosition.y, rect_tr.localPosition.z);

                rect_tr.DOLocalMoveX(rect_tr.localPosition.x + -1f * (rect_x + container_rect_x / 2f + 10f), s_time).SetEase(Ease.Linear).SetSpeedBased(true)
                        .SetLoops(-1);

                _text.color = origin_color;
            }
            else
            {
                _text.color = origin_color;
            }
        }
    }
}
