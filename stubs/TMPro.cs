// Stand-in for TextMeshPro (TMPro): text components, input field and dropdown that keep their values and
// fire their events. Not TextMeshPro: a plain stand-in; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{


    public class TMP_Text : MaskableGraphic
    {
        string content = "";
        public virtual string text { get { return content; } set { content = value ?? ""; } }
        public float fontSize = 36f;
        public float alpha { get { return color.a; } set { color = new Color(color.r, color.g, color.b, value); } }
        public void SetText(string value) { text = value; }
        /// <summary>
        /// Only a literal "{0}" is replaced, with the float's default ToString, so a format such as
        /// "{0:2}" is left as written; TextMeshPro's SetText reads "{0:2}" as the number with two
        /// decimals.
        /// </summary>
        public void SetText(string format, float arg0) { text = format.Replace("{0}", arg0.ToString()); }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The world-space text; its renderer is what fades and hides.</summary>
    public class TextMeshPro : TMP_Text
    {
        MeshRenderer meshRenderer;
        public new Renderer renderer { get { return meshRenderer ?? (meshRenderer = GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>()); } }
        public int sortingOrder;
    }

    public class TMP_InputField : Selectable, UnityEngine.EventSystems.ISelectHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public int characterLimit;
        public TMP_Text textComponent;
        string content = "";
        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == content) return;
                content = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        public override void Select() { if (UnityEngine.EventSystems.EventSystem.current != null) base.Select(); else OnSelect(null); }
        public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData) { onSelect.Invoke(content); }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable]
        public class OptionData
        {
            public string text; public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText;
        int current;
        public int value
        {
            get { return current; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (v == current) return;
                current = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        public void SetValueWithoutNotify(int v) { current = v; RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); current = 0; RefreshShownValue(); }
        public void AddOptions(List<string> list) { options.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); RefreshShownValue(); }
        /// <summary>
        /// With no options, the caption is left as it was; TextMeshPro's dropdown sets the caption
        /// to an empty text in that case.
        /// </summary>
        public void RefreshShownValue() { if (captionText != null && current < options.Count) captionText.text = options[current].text; }
    }
}

namespace UnityEngine
{
    public class MeshRenderer : Renderer { }
}
