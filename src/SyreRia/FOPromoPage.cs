/*
 * Landing page that lists food categories, optionally led by a 2U menu entry. Initialize stores
 * the flags, the menu name and the image, loads the item prefab and requests all categories. When
 * the request succeeds, categories are de-duplicated by CategoryId, sorted by SortOrder and
 * created as items, and non-premium users also get the reward marquee. Clicking the 2U entry, a
 * category or the expand button sends a Result to the handler and hides the page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SyreRia
{
	public class FOPromoPage : FOAbstractPage
	{
		public delegate void Handler(Result result, FoodCategory category);
		public enum Result
		{
			OpenFoods,
			OpenCategory,
			Open2UMenu,
		}

		[SerializeField]
		private Transform contentRoot;
		[SerializeField]
		private Button expandButton;
		[SerializeField]
		private FOScrollingMarqueeView foScrollingMarqueeView;

		private Handler handler;

		/// <summary>
		/// When true, a 2U menu entry is placed before all real categories.
		/// </summary>
		private bool restaurant2UMenuAvailable;
		private string menu2UName;
		private string menu2UImageUrl;

		private FOFoodCategoryItem categoryItemPrefab;
		private List<FOFoodCategoryItem> categoryItems;

		/// <summary>
		/// The 2U name and image are only used if restaurant2UMenuAvailable is true.
		/// </summary>
		public void Initialize(bool restaurant2UMenuAvailable, string menu2UName = null, string menu2UImageUrl = null, Handler handler = null)
		{
			this.handler = handler;
			this.restaurant2UMenuAvailable = restaurant2UMenuAvailable;

			categoryItems = new List<FOFoodCategoryItem>();

			this.menu2UName = menu2UName;
			this.menu2UImageUrl = menu2UImageUrl;

			initializePrefabs();

			loadCategories();
		}

		private void loadCategories()
		{
			GALROREL.I.Foods.LoadCategories(delegate(FoodCategoriesResponse response)
				{
					if (this != null)
					{
						if (response.Success)
						{
							showItems(response.Categories);

							// The marquee is set up only for non-premium users, using the four
							// order-food values from the ads settings.
							if (!GALROREL.I.IsPremium)
								foScrollingMarqueeView.Initialize(GALROREL.I.Settings.Settings.Ads.OrderFoodTokens, GALROREL.I.Settings.Settings.Ads.OrderFoodCredits, GALROREL.I.Settings.Settings.Ads.OrderFoodRewardPoints, GALROREL.I.Settings.Settings.Ads.OrderFoodBonusMessageTimer);
						}
						else
						{
							Debug.LogError("Error while loading categories");
						}
					}
				});
		}

		private void showItems(FoodCategory[] categories)
		{
			List<FoodCategory> categoryList = new List<FoodCategory>();
			// Keeps the first category with each CategoryId and drops later ones: ids 5, 7, 5
			// yield the first 5 and the 7.
			HashSet<int> categoryIds = new HashSet<int>();
			foreach (var category in categories)
			{
				if (!categoryIds.Contains(category.CategoryId))
				{
					categoryIds.Add(category.CategoryId);
					categoryList.Add(category);
				}
			}

			// Sorts ascending by SortOrder: 4 and 2 give 4 - 2 = 2, so 2 comes first. Sorting runs
			// after de-duplication, so which duplicate survives depends on input order, not
			// SortOrder.
			categoryList.Sort((x, y) => x.SortOrder - y.SortOrder);

			if (restaurant2UMenuAvailable)
			{
				categoryItems.Add(create2UMenuItem());
			}

			foreach (var category in categoryList)
			{
				categoryItems.Add(createFoodCategoryItem(category));
			}
		}

		private FOFoodCategoryItem createFoodCategoryItem(FoodCategory category)
		{
			FOFoodCategoryItem item = Instantiate(categoryItemPrefab);
			item.transform.SetParent(contentRoot, false);

			item.Initialize(category, onCategoryClicked);

			return item;
		}

		/// <summary>
		/// Builds a FoodCategory that carries only the menu name and image, so it goes through the
		/// same item prefab and click callback as real categories.
		/// </summary>
		private FOFoodCategoryItem create2UMenuItem()
		{
			FoodCategory category = new FoodCategory();
			category.Name = menu2UName;
			category.DisplayName = menu2UName;
			category.ImageUrl = menu2UImageUrl;
			return createFoodCategoryItem(category);
		}

		private void initializePrefabs()
		{
			if (categoryItemPrefab == null)
			{
				categoryItemPrefab = Resources.Load<FOFoodCategoryItem>("Prefabs/FoodOrder/Items/FOFoodCategoryItem");
			}
		}

		private void setResult(Result result, FoodCategory category = null)
		{
			if (handler != null)
			{
				handler(result, category);
			}
			Hide();
		}

		private void onCategoryClicked(FoodCategory category)
		{
			// The 2U entry is recognized only by its Name equalling menu2UName; it is reported
			// without a category object.
			if (category.Name == menu2UName)
			{
				setResult(Result.Open2UMenu);
			}
			else
			{
				setResult(Result.OpenCategory, category);
			}
		}

		/// <summary>
		/// Reports OpenFoods with no category.
		/// </summary>
		private void onExpandButtonClicked()
		{
			setResult(Result.OpenFoods);
		}

		void Start()
		{
			expandButton.onClick.AddListener(onExpandButtonClicked);
		}
	}
}
