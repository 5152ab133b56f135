/*
 * Opens the check over a fresh category page, or alerts that nothing has been ordered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SyreRia
{
	public class FOCheckFlow : FOMainFlow
	{
		public FOCheckFlow (FoodOrderPanel panel) : base (panel)
		{
		}

		public override void Start ()
		{
			if (panel.CurrentPage is FOCheckPage) {
				return;
			}
			// A check counts as non-empty when there are unsent local orders, or an open tab that
			// holds orders.
			if (GALROREL.I.Foods.OrdersCount > 0 || (GALROREL.I.Orders.IsTabOpened && GALROREL.I.Orders.TabInfo.Orders.Length > 0)) {
				panel.ClearPages ();
				showCategoryPage ();
				showCheckPage (true);
			} else {
				panel.ShowAlertPopup ("You have not ordered any items", 
	null, "Empty Check");
			}
		}

	}
}
