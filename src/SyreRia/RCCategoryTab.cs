/*
 * Shows a category icon loaded from Resources by category name. The icon is fully opaque when
 * selected and drawn at half opacity when not.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{

    public class RCCategoryTab : MonoBehaviour
    {
        [SerializeField]
        private Image icon;
        private RewardCategory category;

        public void Initialize(RewardCategory category)
        {
            this.category = category;
            setImageIcon();
        }

        public void setImageEnabled(bool selected)
        {
            if (selected)
            {
                icon.color = new Color(1.0f, 1.0f, 1.0f, 1f);
            }
            else
            {
                icon.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
            }
        }

        private void setImageIcon()
        {
            // For a category named Games this loads Textures/RCIcons/Games-icon. If no such sprite
            // exists, the icon is left empty.
            string url = "Textures/RCIcons/" + category.Name + "-icon";
            icon.sprite = Resources.Load<Sprite>(url);
        }

    }
}
