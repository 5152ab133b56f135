/*
 * A landscape category tab that loads its icon from Resources by category name. When the selection
 * changes, it swaps its background sprite and switches its icon width, font size, spacing and text
 * shadow between two fixed layouts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class RCCategoryTabLandscape : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Image background;
        [SerializeField]
        private Sprite selectedSprite;
        [SerializeField]
        private Sprite unselectedSprite;
        [SerializeField]
        private LayoutElement iconLayout;
        [SerializeField]
        private Text text;
        [SerializeField]
        private HorizontalLayoutGroup group;
        [SerializeField]
        private Shadow textShadow;
        private RewardCategory category;

        public void Initialize(RewardCategory category)
        {
            this.category = category;
            setImageIcon();
        }

        /// <summary>
        /// The background sprite and the sizing always change together.
        /// </summary>
        public void setImageEnabled(bool selected)
        {
            if (selected)
            {
                background.sprite = selectedSprite;
            }
            else
            {
                background.sprite = unselectedSprite;
            }
            enlargeTab(selected);
        }

        private void enlargeTab(bool isEnlarged)
        {
            if (isEnlarged)
            {
                // Selected layout: icon width 74, font size 36, shadow on, and a spacing of -24
                // that pulls the group's children into overlap.
                iconLayout.minWidth = 74;
                iconLayout.preferredWidth = 74;

                text.fontSize = 36;
                group.spacing = -24;

                textShadow.enabled = true;
            }
            else
            {
                // Unselected layout: icon width 45, font size 22, spacing 8 and no shadow. Both
                // branches set every value, so either state can follow the other cleanly.
                iconLayout.minWidth = 45;
                iconLayout.preferredWidth = 45;

                text.fontSize = 22;
                group.spacing = 8;

                textShadow.enabled = false;
            }
        }

        private void setImageIcon()
        {
            // Uses the same path as the portrait tab, but with a -landscape-icon suffix.
            string url = "Textures/RCIcons/" + category.Name + "-landscape-icon";
            icon.sprite = Resources.Load<Sprite>(url);
        }

    }
}
