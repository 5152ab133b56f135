/*
 * Scrollable page that shows a category's subcategories followed by its foods. Initialize stores
 * its ids and handler, loads the two item prefabs and requests the subcategories. The subcategory
 * callback always goes on to request the foods, even if the subcategory request failed, so the two
 * groups are added in a fixed order. Both groups go into the scroll view's Items list, and each
 * batch refreshes the view one frame later. Clicks go to a handler whose boolean return decides
 * whether the page hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace SyreRia
{
	public class FOFoodsPage : FOScrollViewPage
	{
		/// <summary>
		/// The handler returns true when the page should hide itself and false when it should stay
		/// shown.
		/// </summary>
		public delegate bool Handler(Result result, List<Food> foods, Food food, FoodSubCategory subCategory, Vector3 position);
		public enum Result
		{
			Back,
			AddFood,
			OpenFoodDetail,
			OpenCategories,
			OpenSubCategoryFoods
		}

		[SerializeField]
		private Transform contentRoot;
		[SerializeField]
		private Button categoriesButton;
		[SerializeField]
		private Button backButton;

		private Handler handler;

		private FOFoodItem foodItemPrefab;
		private FOFoodSubCategoryItem categoryItemPrefab;
		/// <summary>
		/// Holds -1 unless the caller supplies a menu id; values above zero switch the foods
		/// request to that menu.
		/// </summary>
		private int restaurant2UMenuId;
		private List<Food> foods;
		private List<FoodSubCategory> subCategories;
		private int categoryId;
		private string venueId;

		public void Initialize(int categoryId, string venueId, int restaurant2UMenuId = -1, Handler handler = null)
		{
			this.handler = handler;
			this.categoryId = categoryId;
			this.venueId = venueId;
			this.restaurant2UMenuId = restaurant2UMenuId;

			initializePrefabs();

			loadSubcategories();
		}

		private void loadFoods()
		{
			// The second argument is the menu id as a string when it is above zero, otherwise
			// venueId: for example 12 sends "12", while 0 or the default -1 sends venueId.
			GALROREL.I.Foods.LoadFoods(this.categoryId.ToString(), restaurant2UMenuId > 0 ? restaurant2UMenuId.ToString() : venueId, delegate(FoodsResponse response)
				{
					// A destroyed page, a failed request or a null food array all leave the page
					// unchanged and the foods field null.
					if (this != null && response.Success && response.Foods != null)
					{
						var foods = new List<Food>(response.Foods);

						showItems(foods);

						// Stored only after the items exist; until then handlers receive a null
						// foods list.
						this.foods = foods;
					}
				});
		}

		private void loadSubcategories()
		{
			GALROREL.I.Foods.LoadSubCategories(this.categoryId.ToString(), delegate(FoodSubCategoriesResponse response)
				{
					if (this != null)
					{
						if (response.Success && response.Categories != null)
						{
							var categories = new List<FoodSubCategory>(response.Categories);
							categories.Sort((x, y) => x.SortOrder - y.SortOrder);

							showSubCategoryItems(categories);

							subCategories = categories;
						}

						// Called outside the success check, so foods still load when the
						// subcategory request fails; it is skipped only if the page was destroyed.
						loadFoods();
					}
				});
		}

		private void showItems(List<Food> foods)
		{
			foreach (var food in foods)
			{
				Items.Add(createFoodItem(food));
			}

			StartCoroutine(updateContent());
		}

		private void showSubCategoryItems(List<FoodSubCategory> categories)
		{
			foreach (var category in categories)
			{
				Items.Add(createFoodCategoryItem(category));
			}

			StartCoroutine(updateContent());
		}

		/// <summary>
		/// Waits one frame before refreshing the scroll view, so the refresh runs after the frame
		/// in which the items were added.
		/// </summary>
		private IEnumerator updateContent()
		{
			yield return null;

			UpdateContent();
		}

		private void initializePrefabs()
		{
			if (foodItemPrefab == null)
			{
				foodItemPrefab = Resources.Load<FOFoodItem>("Prefabs/FoodOrder/Items/FOFoodItem");
			}

			if (categoryItemPrefab == null)
			{
				categoryItemPrefab = Resources.Load<FOFoodSubCategoryItem>("Prefabs/FoodOrder/Items/FOFoodSubCategoryItem");
			}
		}

		private FOFoodItem createFoodItem(Food food)
		{
			FOFoodItem item = Instantiate(foodItemPrefab);
			item.transform.SetParent(contentRoot, false);

			item.Initialize(food, onFoodClicked);

			return item;
		}

		private FOFoodSubCategoryItem createFoodCategoryItem(FoodSubCategory category)
		{
			FOFoodSubCategoryItem item = Instantiate(categoryItemPrefab);
			item.transform.SetParent(contentRoot, false);

			item.Initialize(category, onCategoryClicked);

			return item;
		}

		/// <summary>
		/// With no handler the page always hides; otherwise the handler's return value decides. pos
		/// defaults to the zero vector.
		/// </summary>
		private void setResult(Result result, List<Food> foods = null, Food food = null, FoodSubCategory subCategory = null, Vector3 pos = default(Vector3))
		{
			bool hide = true;
			if (handler != null)
			{
				hide = handler(result, foods, food, subCategory, pos);
			}

			if (hide)
			{
				Hide();
			}
		}

		private void onFoodClicked(FOFoodItem.Result result, FOFoodItem item, Food food)
		{
			switch (result)
			{
				case FOFoodItem.Result.ShowDetails:
					// Both food actions pass the whole loaded list, the clicked food and the world
					// position of the item's image.
					setResult(Result.OpenFoodDetail, foods, food, null, item.Image.transform.position);
					break;

				case FOFoodItem.Result.Add:
					setResult(Result.AddFood, foods, food, null, item.Image.transform.position);
					break;
			}
		}

		private void onCategoryClicked(FoodSubCategory category)
		{
			// A subcategory click carries the loaded food list but no single food or position.
			setResult(Result.OpenSubCategoryFoods, foods, null, category);
		}

		private void onCategoriesButtonButtonClicked()
		{
			setResult(Result.OpenCategories);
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
