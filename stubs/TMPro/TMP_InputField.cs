// Stand-in for TextMesh Pro's TMP_InputField: text with onValueChanged / onEndEdit and a character limit, shown on its
// text component.
// Type(text) is what the host's "type NAME TEXT" does: the text is entered and editing ends.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        static readonly PerObject<TMP_InputField, OnChangeEvent> changes = new PerObject<TMP_InputField, OnChangeEvent>();
        static readonly PerObject<TMP_InputField, SubmitEvent> ends = new PerObject<TMP_InputField, SubmitEvent>();
        public OnChangeEvent onValueChanged { get => changes.Get(this); set => changes.Set(this, value); }
        public SubmitEvent onEndEdit { get => ends.Get(this); set => ends.Set(this, value); }

        [SerializeField] TMP_Text m_TextComponent;   // serialized as in TextMesh Pro, so a prefab names the label that shows the text
        string content = "";
        /// <summary>0 means no limit.</summary>
        public int characterLimit { get; set; }

        public string text
        {
            get => content;
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == content) return;
                content = v;
                if (m_TextComponent != null) m_TextComponent.text = content;
                onValueChanged.Invoke(content);
            }
        }

        /// <summary>Text typed by the host: replaces the text (onValueChanged) and ends editing (onEndEdit).</summary>
        public void Type(string typed)
        {
            if (!CanTap) return;
            text = typed;
            onEndEdit.Invoke(content);
        }
    }
}
