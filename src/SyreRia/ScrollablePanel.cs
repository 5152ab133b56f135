using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A panel inside a scroll view: while enabled, a drag on it scrolls the main scroll view.</summary>
    public class ScrollablePanel : MonoBehaviour, IDragHandler
    {
        private ScrollRect mainScrollRect;

        public void SetMainScrollRect(ScrollRect scrollRect)
        {
            mainScrollRect = scrollRect;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (enabled && mainScrollRect != null && mainScrollRect.content != null)
            {
                RectTransform content = mainScrollRect.content;
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, content.anchoredPosition.y + eventData.delta.y);
            }
        }
    }
}
