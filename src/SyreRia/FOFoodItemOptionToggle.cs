/*
 * Wraps a Unity Toggle labelled with a food name and reports every change of its value, together
 * with the food, to the handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOFoodItemOptionToggle : MonoBehaviour
    {
        /// <summary>
        /// FOCheckFoodItem passes Check to its options view, and FOSuggestionFoodItem passes
        /// Suggestion.
        /// </summary>
        public enum Type
        {
            Regular,
            Suggestion,
            Check
        }
        
        public delegate void Handler(FOFoodItemOptionToggle toggle, Food food, bool value);
        
        [SerializeField] private Text nameText;
        [SerializeField] private Toggle toggle;

        private Handler handler;
        private Food food;

        public bool IsOn => toggle.isOn;
        
        public void Initialize(Food food, Handler handler = null)
        {
            this.handler = handler;
            this.food = food;
            this.nameText.text = food.Name;
        }

        /// <summary>
        /// Setting isOn to a different value fires onValueChanged, so the change also reaches the
        /// handler.
        /// </summary>
        public void SetToggleValue(bool value)
        {
            this.toggle.isOn = value;
        }

        /// <summary>
        /// Inside a ToggleGroup, turning one toggle on switches the others off, and each of those
        /// fires its own handler.
        /// </summary>
        public void SetToggleGroup(ToggleGroup group)
        {
            this.toggle.group = group;
        }
        
        private void setResult(FOFoodItemOptionToggle toggle, Food food, bool value)
        {
            if (this.handler != null)
            {
                this.handler(toggle, food, value);
            }
        }
        
        private void onToggleChanged(bool value)
        {
            setResult(this, food, value);
        }
        
        /// <summary>
        /// Hooked in Awake, before Initialize sets a handler; changes made until then are dropped
        /// by the null check.
        /// </summary>
        private void Awake()
        {
            toggle.onValueChanged.AddListener(onToggleChanged);
        }
    }
}
