/*
 * Switches one image between the normal and selected sprites assigned in the inspector, as
 * SetSelected asks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FONumPadCircleItem : MonoBehaviour
    {
        [SerializeField] private Image image; 
        
        [SerializeField] private Sprite normalSprite;
        [SerializeField] private Sprite selectedSprite;

        public void SetSelected(bool isSelected)
        {
            if (isSelected)
            {
                image.sprite = selectedSprite;
            }
            else
            {
                image.sprite = normalSprite;
            }
        }
    }
}
