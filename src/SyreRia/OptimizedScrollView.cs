using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    /// <summary>A vertical scroll view of items that its owner creates: UpdateContent stacks them from the top and sizes
    /// the content to hold them.</summary>
    public class OptimizedScrollView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform content;

        private List<ScrollViewItem> items = new List<ScrollViewItem>();

        public List<ScrollViewItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        public void UpdateContent()
        {
            float y = 0f;

            foreach (ScrollViewItem item in items)
            {
                if (item == null)
                {
                    continue;
                }

                RectTransform rect = (RectTransform)item.transform;
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -y);
                y += rect.sizeDelta.y;
            }

            content.sizeDelta = new Vector2(content.sizeDelta.x, y);
        }
    }
}
