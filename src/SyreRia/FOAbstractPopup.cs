/*
 * Base for food-order popups: Hide asks the stored FoodOrderPanel to hide this popup, so
 * SetController must run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOAbstractPopup : MonoBehaviour
	{
		protected FoodOrderPanel panel;

		public void SetController(FoodOrderPanel panel)
		{
			this.panel = panel;
		}

		public void Hide()
		{
			panel.HidePopup(this);
		}
	}
}
