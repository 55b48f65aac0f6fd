// Stand-in for TextMeshPro's input field (TMP_InputField): it keeps the text typed into it; a test or
// the host types by setting text. Nothing is drawn and no keyboard opens.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_InputField : Component
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = "";

        /// <summary>Raised with the new text whenever it changes, typed or set.</summary>
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get => _text;
            set
            {
                value ??= "";
                if (value == _text)
                    return;
                _text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
