/*
 * Shows the animated category page on a cleared stack, unless a category page is already current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SyreRia
{
	public class FOFoodsFlow : FOMainFlow
	{
		public FOFoodsFlow (FoodOrderPanel panel) : base (panel)
		{
		}

		public override void Start ()
		{
			if (panel.CurrentPage is FOFoodCategoryPage) {
				return;
			}
			panel.ClearPages ();
			showCategoryPage (null, -1, -1, true);	
		}
	}
}
