/*
 * Lists the subcategories of one food category and reports the user's choice to a caller-supplied
 * handler. Initialize stores the category id and handler, loads the item prefab, and starts an
 * asynchronous subcategory request. When it succeeds, the results are sorted by SortOrder and one
 * item per subcategory is created under contentRoot. Clicking an item, Back or Categories calls
 * the handler with a Result and then hides the page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SyreRia
{
	public class FOFoodSubCategoryPage : FOAbstractPage
	{
		public delegate void Handler(Result result, FoodSubCategory subCategory);
		public enum Result
		{
			Back,
			OpenFoods,
			OpenFoodDetail,
			OpenCategories
		}

		[SerializeField]
		private Transform contentRoot;
		[SerializeField]
		private Button backButton;
		[SerializeField]
		private Button categoriesButton;

		private Handler handler;

		/// <summary>
		/// Category id, sent to the service as its decimal string.
		/// </summary>
		private int category;

		private FOFoodSubCategoryItem categoryItemPrefab;
		private List<FOFoodSubCategoryItem> categoryItems;

		public void Initialize(int category, Handler handler = null)
		{
			this.handler = handler;
			this.category = category;

			// Starts a fresh list on each Initialize, so items from an earlier call are no longer
			// tracked here, though their objects stay under contentRoot.
			categoryItems = new List<FOFoodSubCategoryItem>();
			initializePrefabs();

			loadCategories();
		}

		private void loadCategories()
		{
			GALROREL.I.Foods.LoadSubCategories(this.category.ToString(), delegate(FoodSubCategoriesResponse response)
				{
					// Unity's overloaded equality makes a destroyed page compare equal to null, so
					// a response that arrives after the page was destroyed is ignored.
					if (this != null)
					{
						if (response.Success)
						{
							var categories = new List<FoodSubCategory>(response.Categories);
							// Ascending order: SortOrder 3 and 1 give 3 - 1 = 2, so the item with
							// 1 comes first; List.Sort is unstable, so equal SortOrder values may
							// come out in any order.
							categories.Sort((x, y) => x.SortOrder - y.SortOrder);
							showItems(categories);
						}
						else
						{
							Debug.LogError("Error while loading food categories");
						}
					}
				});
		}

		private void showItems(List<FoodSubCategory> categories)
		{
			foreach (var category in categories)
			{
				categoryItems.Add(createFoodCategoryItem(category));
			}
		}

		private void initializePrefabs()
		{
			// Loads the prefab only once per page instance; later Initialize calls reuse it.
			if (categoryItemPrefab == null)
			{
				categoryItemPrefab = Resources.Load<FOFoodSubCategoryItem>("Prefabs/FoodOrder/Items/FOFoodSubCategoryItem");
			}
		}

		private FOFoodSubCategoryItem createFoodCategoryItem(FoodSubCategory category)
		{
			FOFoodSubCategoryItem item = Instantiate(categoryItemPrefab);
			item.transform.SetParent(contentRoot, false);

			item.Initialize(category, onCategoryClicked);

			return item;
		}

		private void setResult(Result result, FoodSubCategory subCategory = null)
		{
			if (handler != null)
			{
				handler(result, subCategory);
			}
			Hide();
		}

		private void onCategoriesButtonButtonClicked()
		{
			setResult(Result.OpenCategories);
		}

		private void onCategoryClicked(FoodSubCategory category)
		{
			// An item click always reports OpenFoods together with the clicked subcategory; the
			// buttons report no subcategory.
			setResult(Result.OpenFoods, category);
		}

		private void onBackButtonClicked()
		{
			setResult(Result.Back);
		}

		void Start()
		{
			categoriesButton.onClick.AddListener(onCategoriesButtonButtonClicked);
			backButton.onClick.AddListener(onBackButtonClicked);
		}
	}
}
