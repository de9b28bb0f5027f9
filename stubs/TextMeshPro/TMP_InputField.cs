// Stand-in for TextMeshPro's input field: it holds its value (cut to the character limit); a change fires
// onValueChanged, and focus comes with selection, ending an edit fires onEndEdit. No keyboard is read.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_InputField : Selectable, IUpdateSelectedHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        protected string m_Text = "";
        private int m_CharacterLimit;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();

        public TMP_Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public ContentType contentType { get; set; }
        public bool readOnly { get; set; }
        public bool isFocused { get; private set; }

        public string text { get => m_Text; set => SetText(value, true); }

        public int characterLimit
        {
            get => m_CharacterLimit;
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) SetText(m_Text, true);
            }
        }

        public void SetTextWithoutNotify(string input) => SetText(input, false);

        private void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text) return;
            m_Text = value;
            // Only the text component changes; TextMeshPro also shows the placeholder while the
            // text is empty and hides it otherwise.
            if (textComponent != null) textComponent.text = value;
            if (sendCallback) onValueChanged.Invoke(value);
        }

        public void ActivateInputField()
        {
            if (readOnly || !IsInteractable()) return;
            isFocused = true;
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        protected virtual void LateUpdate() { }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            onSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            onDeselect.Invoke(m_Text);
            base.OnDeselect(eventData);
        }

        public virtual void OnUpdateSelected(BaseEventData eventData) { }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!isFocused) ActivateInputField();
        }
    }
}
