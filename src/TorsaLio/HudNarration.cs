/*
 * Shows a narration text, optionally with an image, for a set time and then destroys its own
 * object; an Init call picks the text slot and starts the countdown that Update decrements.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TorsaLio
{
    public class HudNarration : MonoBehaviour
    {
        [SerializeField] private Text[] _text_array;
        [SerializeField] private Image _image;

        private float _duration;

        /// <summary>
        /// position indexes _text_array; other slots keep their current active state.
        /// </summary>
        public void InitText(int position, string text, float duration)
        {
            _text_array[position].gameObject.SetActive(true);
            _text_array[position].text = text;
            _duration = duration;
        }

        public void InitImage(int position, string text, float duration)
        {
            _image.gameObject.SetActive(true);
            InitText(position, text, duration);
        }

        void Start()
        {
        }

        /// <summary>
        /// _duration starts at 0, so with no Init call before the first Update the object is
        /// destroyed that frame; a later Init call restarts the countdown.
        /// </summary>
        void Update()
        {
            _duration -= Time.deltaTime;
            if(0f >= _duration)
            {
                Destroy(gameObject);
            }
        }
    }
}
