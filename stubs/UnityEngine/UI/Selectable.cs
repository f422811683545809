// Stand-in for UnityEngine.UI's Selectable, Button, Slider, InputField and Dropdown: they keep their state
// as Unity's do; Button raises onClick. A click is ExecuteEvents' pointer click or onClick.Invoke().
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        /// <summary>
        /// Only the flag is read here; Unity's Selectable also turns false under a CanvasGroup that
        /// blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        // Read-only fields: a copy made by Instantiate gets its own event, as runtime listeners are not copied in Unity.
        readonly ButtonClickedEvent _on_click = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => _on_click;

        public void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored, so any button clicks, whereas Unity's Button responds to
            // the left button only.
            if (IsActive() && IsInteractable()) _on_click.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float _min, _max = 1f, _value;

        public float minValue { get => _min; set { _min = value; Set(_value); } }
        public float maxValue { get => _max; set { _max = value; Set(_value); } }
        /// <summary>
        /// Setting the value raises no event, whereas Unity's Slider invokes onValueChanged when
        /// the value changes.
        /// </summary>
        public float value { get => _value; set => Set(value); }

        void Set(float v) => _value = Mathf.Clamp(v, Math.Min(_min, _max), Math.Max(_min, _max));
    }

    public class InputField : Selectable
    {
        string _text = "";
        int _character_limit;

        public int characterLimit { get => _character_limit; set { _character_limit = Math.Max(0, value); text = _text; } }
        public string text
        {
            get => _text;
            set
            {
                string t = value ?? "";
                _text = _character_limit > 0 && t.Length > _character_limit ? t.Substring(0, _character_limit) : t;
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        List<OptionData> _options = new List<OptionData>();
        int _value;
        public Text captionText { get; set; }
        public int value
        {
            get => _value;
            set
            {
                _value = Mathf.Clamp(value, 0, Math.Max(0, _options.Count - 1));
                RefreshShownValue();
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options) _options.Add(new OptionData(s));
            RefreshShownValue();
        }

        // Shows the chosen option's text in the caption.
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = _value < _options.Count ? _options[_value].text : "";
        }
    }
}
