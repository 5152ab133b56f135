/*
 * Displays a category's name and remotely loaded picture on a button. On a click it passes itself
 * and its category to a single handler.
 */
namespace SyreRia
{
	using UnityEngine;
	using UnityEngine.UI;

	public class RCCategoryItem : MonoBehaviour
	{
		public delegate void ClickDelegate(RCCategoryItem item, RewardCategory category);

		[SerializeField]
		private Button button;
		[SerializeField]
		private Image image;
		[SerializeField]
		private Text categoryText;

		private RewardCategory category;
		
		public void Initialize(RewardCategory category)
		{
			this.category = category;
			categoryText.text = category.Name;
			loadImage(category.Picture);
		}

		private void loadImage(string url)
		{
			GALROREL.I.Assets.LoadSprite(url, delegate(Sprite sprite) {
				// Leaves the image unchanged if the item was destroyed while the sprite was
				// loading or if no sprite came back.
				if (this != null && sprite != null)
				{
					this.image.sprite = sprite;
				}
			});
		}

		public void SetClickHandler(ClickDelegate handler)
		{
			// Assigning here replaces any earlier handler rather than adding another one.
			clickEvent = handler;
		}

		private event ClickDelegate clickEvent;

		private void onClicked()
		{
			if (clickEvent != null)
			{
				clickEvent(this, category);
			}
		}
		
		private void Start()
		{
			button.onClick.AddListener(new UnityEngine.Events.UnityAction(onClicked));
		}

	}
}
