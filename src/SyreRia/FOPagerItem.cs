/*
 * Tints the image with selectedColor when selected; otherwise it resets the tint to white, which
 * shows the sprite's own colors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOPagerItem : MonoBehaviour
    {
        [SerializeField] private Image image;

        [SerializeField] private Color selectedColor;

        public void SetSelected(bool isSelected)
        {
            if (isSelected)
            {
                image.color = selectedColor;
            }
            else
            {
                image.color = Color.white;
            }
        }
    }
}
