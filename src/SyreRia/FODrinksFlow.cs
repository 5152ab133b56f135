/*
 * Loads the food categories and opens the category page with the first drinks category selected.
 * If no category matches or loading fails, the page opens with no category selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

namespace SyreRia
{
	public class FODrinksFlow : FOMainFlow
	{
		public FODrinksFlow (FoodOrderPanel panel) : base (panel)
		{
		}

		public override void Start ()
		{
			GALROREL.I.Foods.LoadCategories ((FoodCategoriesResponse response) => {
				if(response.Success && response.Categories != null){
					List<FoodCategory> sortedCategories = new List<FoodCategory>(response.Categories);
					// Sorting is ascending by SortOrder, so with Beverages at 3 and Spirits at 1
					// the Spirits category wins; the page is still given the unsorted array.
					sortedCategories.Sort((FoodCategory x, FoodCategory y) => {return x.SortOrder - y.SortOrder;});
					foreach (FoodCategory category in sortedCategories) {
						if (category.DisplayName == "Spirits" || category.DisplayName == "Beverages") {
							showCategories (response.Categories, category.CategoryId);
							return;
						}
					}
					showCategories (response.Categories, -1);
				} else {
					showCategories ();
				}
			});
		}

		private void showCategories (FoodCategory[] categories = null, int categoryId = -1)
		{		
			// A category page already on screen is reused instead of rebuilding the page stack.
			if(panel.CurrentPage is FOFoodCategoryPage){
				(panel.CurrentPage as FOFoodCategoryPage).SetCategory(categoryId);
			} else {
				panel.ClearPages ();
				showCategoryPage (categories, categoryId, -1, true);
			}
		}

		private void showFoodsPage (int id)
		{
			panel.ClearPages ();
			showFoodsPage (id, -1, true);
		}

	}
}
