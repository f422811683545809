using UnityEngine.UI;

namespace TorsaLio
{
    // 글자를 한 자씩 찍어 보이는 트윈 (stringValue 전체를 duration 동안)
    public class UGUITweenText : UGUITween
    {
        public string stringValue = "";

        private Text _text;

        protected override void Sample(float factor)
        {
            if (_text == null)
                _text = GetComponent<Text>();

            string value = stringValue ?? "";
            _text.text = value.Substring(0, (int)(value.Length * factor));
        }
    }
}
