// Stand-in for UnityEngine.UI (the Unity engine is not here): texts, images, buttons, toggles, input fields, dropdowns,
// scroll views and layout components keep their values and raise their events; nothing is drawn or laid out. What they
// show is what the typed command `show` prints.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string value = "";

        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize { get; set; } = 14;

        internal override string Describe() { return "\"" + value + "\""; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1f;

        internal override string Describe()
        {
            return fillAmount < 1f ? string.Format("[fill {0:0}%]", fillAmount * 100f) : sprite != null ? "[sprite " + sprite.name + "]" : null;
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] Graphic m_TargetGraphic;
        bool interactableValue = true;

        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
        public bool interactable { get { return interactableValue; } set { interactableValue = value; } }

        /// <summary>Interactable itself and not inside a CanvasGroup that blocks interaction.</summary>
        public bool IsInteractable()
        {
            if (!interactableValue) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

        internal override string Describe() { return IsInteractable() ? "[button]" : "[button disabled]"; }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup groupValue;
        ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return changed; } set { changed = value; } }

        public ToggleGroup group
        {
            get { return groupValue; }
            set
            {
                groupValue?.toggles.Remove(this);
                groupValue = value;
                if (value == null) return;
                value.toggles.Add(this);
                if (on) value.TurnedOn(this);
            }
        }

        /// <summary>Setting it raises onValueChanged when it changes; in a group, turning one on first turns the others off,
        /// and the last one on stays on unless the group allows switching off.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                if (!value && groupValue != null && !groupValue.allowSwitchOff && !groupValue.toggles.Any(t => t != this && t.on)) return;
                on = value;
                if (value && groupValue != null) groupValue.TurnedOn(this);
                changed.Invoke(value);
            }
        }

        void OnEnable()
        {
            if (groupValue != null && !groupValue.toggles.Contains(this)) groupValue.toggles.Add(this);
        }

        void OnDisable() { groupValue?.toggles.Remove(this); }

        internal override string Describe() { return (on ? "[toggle on" : "[toggle off") + (IsInteractable() ? "]" : " disabled]"); }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void TurnedOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
                if (other != toggle && other.isOn)
                {
                    bool allow = allowSwitchOff;
                    allowSwitchOff = true;
                    other.isOn = false;
                    allowSwitchOff = allow;
                }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        string value = "";
        OnChangeEvent changed = new OnChangeEvent();
        SubmitEvent ended = new SubmitEvent();

        public OnChangeEvent onValueChanged { get { return changed; } set { changed = value; } }
        public SubmitEvent onEndEdit { get { return ended; } set { ended = value; } }
        public ContentType contentType { get; set; }
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }
        public Text textComponent { get; set; }

        /// <summary>Setting it (cut to the character limit) raises onValueChanged when it changes.</summary>
        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == this.value) return;
                this.value = v;
                if (textComponent != null) textComponent.text = v;
                changed.Invoke(v);
            }
        }

        public void ActivateInputField() { isFocused = true; }

        /// <summary>The user types <paramref name="typed"/> in the field and leaves it (the typed command `type`).</summary>
        internal void Type(string typed)
        {
            isFocused = true;
            text = typed;
            isFocused = false;
            ended.Invoke(value);
        }

        internal override string Describe()
        {
            string shown = contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', value.Length) : value;
            return "[input \"" + shown + "\"" + (IsInteractable() ? "]" : " disabled]");
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        public class OptionData
        {
            public OptionData(string text) { this.text = text; }

            public string text { get; set; }
        }

        int selected;
        DropdownEvent changed = new DropdownEvent();

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get { return changed; } set { changed = value; } }

        /// <summary>Setting it (within the options) raises onValueChanged when it changes.</summary>
        public int value
        {
            get { return selected; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (v == selected) return;
                selected = v;
                changed.Invoke(v);
            }
        }

        public void AddOptions(List<string> texts) { options.AddRange(texts.Select(t => new OptionData(t))); }


        public void RefreshShownValue() { }

        internal override string Describe()
        {
            return "[dropdown " + selected + (selected < options.Count ? " \"" + options[selected].text + "\"" : "") + "]";
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class Shadow : UIBehaviour { }
}
