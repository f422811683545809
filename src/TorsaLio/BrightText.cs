/*
 * Every frame, copies the text of the referenced _text onto the Text component on this same
 * GameObject, so the two labels stay in sync.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaLio
{
    public class BrightText : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        private void Update()
        {
            if (_text != null)
            {
                Text text = gameObject.GetComponent<Text>();
                if(text != null)
                {
                    text.text = _text.text;
                }
            }
        }
    }
} //namespace TorsaLio
