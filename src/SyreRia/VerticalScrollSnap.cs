using UnityEngine;

namespace SyreRia
{
    /// <summary>A vertical picker whose scroll comes to rest on one of its items. Only the user's scroll raises
    /// ValueChangeEvent; setting SelectedIndex in code does not.</summary>
    public class VerticalScrollSnap : MonoBehaviour
    {
        public delegate void ValueChangeDelegate(int index);
        public event ValueChangeDelegate ValueChangeEvent;

        private int selectedIndex;

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                selectedIndex = value;
            }
        }

        /// <summary>The user's scroll coming to rest on the item at <paramref name="index"/> (a drag, or the arrow buttons
        /// that the prefab wires).</summary>
        public void SnapTo(int index)
        {
            if (index == selectedIndex)
            {
                return;
            }

            selectedIndex = index;

            if (ValueChangeEvent != null)
            {
                ValueChangeEvent(index);
            }
        }
    }
}
