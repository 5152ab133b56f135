/*
 * Lists food categories as tappable items and shows a slider of featured foods, reporting a chosen
 * category or an added featured food to an optional handler. Initialize loads the item prefab,
 * starts the featured-food request, and either shows the given categories or fetches them.
 * Categories are fetched from the regular source when the menu id is -1 and from the menu-specific
 * source otherwise. Before items are created, categories are deduplicated by id and sorted. A
 * categoryId other than -1 makes the page scroll that category to the top after the page is shown
 * or when SetCategory is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
    public class FOFoodCategoryPage : FOAbstractPage {
        [SerializeField] private Transform categoriesRoot;
        [SerializeField] private Transform contentRoot;
        [SerializeField] private Transform sliderRoot;
        [SerializeField] private FOSliderView slider;

        /// <summary>
        /// Returning true lets the page hide itself after the result.
        /// </summary>
        public delegate bool Handler(Result result, FoodCategory foodCategory, Food food);
        public enum Result {
            OpenFoods,
            AddFood
        }

        private Handler handler;

        private FOFoodCategoryItem categoryItemPrefab;
        /// <summary>
        /// A value of -1 means there is no category to scroll to.
        /// </summary>
        private int categoryId;
        private int restaurant2UMenuId;
        private List<FOFoodCategoryItem> categoryItems;

        public void Initialize(FoodCategory[] categories = null, int categoryId = -1, int restaurant2UMenuId = -1, Handler handler = null) {
            this.handler = handler;
            this.restaurant2UMenuId = restaurant2UMenuId;

            // Items are kept in this list so animateToCategoryItem can find one by id.
            categoryItems = new List<FOFoodCategoryItem>();

            this.categoryId = categoryId;

            initializePrefabs();
            loadSliderInfo();

            if (categories != null) {
                showItems(categories);
            } else {
                loadCategories();
            }
        }

        public void SetCategory(int categoryId) {
            this.categoryId = categoryId;

            if (categoryId != -1) {
                // Scrolling runs as a coroutine; with -1, only the stored id changes.
                StartCoroutine(animateToCategoryItem());
            }
        }

        private void loadCategories() {
            if (restaurant2UMenuId == -1) {
                GALROREL.I.Foods.LoadCategories((FoodCategoriesResponse response) => {
                    // Skips the update if the page was destroyed before the response arrived.
                    if (this != null) {
                        if (response.Success) {
                            showItems(response.Categories);
                        } else {
                            Debug.LogError("Error while loading food categories");
                        }
                    }
                });
            } else {
                GALROREL.I.Foods.Load2UCategories(restaurant2UMenuId, (FoodCategoriesResponse response) => {
                    if (this != null) {
                        if (response.Success) {
                            showItems(response.Categories);
                        } else {
                            Debug.LogError("Error while loading food categories");
                        }
                    }
                });
            }
        }

        private void showItems(FoodCategory[] categories) {
            if (categories == null) {
                return;
            }

            // Remove categories with the same ID
			List<FoodCategory> newCategories = new List<FoodCategory>();
			// The first category with a given id wins; ids 3, 5, 3 keep the first 3 and the 5.
			HashSet<int> categoryIdMap = new HashSet<int>();
			foreach (var newCategory in categories) {
				if (!categoryIdMap.Contains(newCategory.CategoryId)) {
					categoryIdMap.Add(newCategory.CategoryId);
					newCategories.Add(newCategory);
				}
			}

            // Sorts by ascending SortOrder; items are created in this order, so it becomes the
            // display order.
            newCategories.Sort((x, y) => x.SortOrder - y.SortOrder);

            foreach (var category in newCategories) {
                categoryItems.Add(createFoodCategoryItem(category));
            }
        }

        private void initializePrefabs() {
            // The prefab is loaded once and reused for every item, even across repeated Initialize
            // calls.
            if (categoryItemPrefab == null) {
                categoryItemPrefab = Resources.Load<FOFoodCategoryItem>("Prefabs/FoodOrder/Items/FOFoodLargeCategoryItem");
            }
        }

        private FOFoodCategoryItem createFoodCategoryItem(FoodCategory category) {
            FOFoodCategoryItem item = GameObject.Instantiate(categoryItemPrefab);
            item.transform.SetParent(contentRoot, false);
            // Each item reports taps through onCategoryClicked.
            item.Initialize(category, onCategoryClicked);

            return item;
        }

        private void loadSliderInfo() {
            Vector3[] worldCorners = new Vector3[4];
            (contentRoot as RectTransform).GetWorldCorners(worldCorners);

            // Featured foods are requested with restaurant2UMenuId as given, including -1.
            GALROREL.I.Foods.LoadFeaturedFood(restaurant2UMenuId, (FeaturedFoodsResponse response) => {
                if (this != null) {
                    if (response.Success) {
                        // A successful response with no food list is logged as an error and leaves
                        // the slider uninitialized.
                        if (response.Foods != null) {
                            List<FeaturedFood> list = new List<FeaturedFood>(response.Foods);

                            // The foods are copied into a list so they can be sorted by SortOrder
                            // before the slider shows them.
                            list.Sort((x, y) => x.SortOrder - y.SortOrder);

                            slider.Initialize(list, onSliderFoodAdded);
                        } else {
                            Debug.LogError("Error while loading featured foods");
                        }
                    } else {
                        Debug.LogError("Error while loading featured foods");
                    }
                }
            });
        }

        private void setResult(Result result, FoodCategory foodCategory = null, Food food = null) {
            // Without a handler the page always hides.
            bool shouldHide = true;
            if (handler != null) {            
                shouldHide = handler(result, foodCategory, food);
            }

            if (shouldHide) {
                Hide();
            }
        }

        private void onSliderFoodAdded(Food food) {
            setResult(Result.AddFood, null, food);
        }

        private void onCategoryClicked(FoodCategory category) {
            setResult(Result.OpenFoods, category, null);
        }

        #region Monobehaviour

        public override void AfterShow() {
            if (categoryId != -1) {
                StartCoroutine(animateToCategoryItem());
            }
        }

        private IEnumerator animateToCategoryItem() {
            // Waits 0.3 seconds before searching, so the lookup sees only items that exist by
            // then.
            yield return new WaitForSeconds(0.3f);

            // Find returns null when no item has the id, and in that case nothing moves.
            FOFoodCategoryItem item = categoryItems.Find((obj) => { return obj.FoodCategory.CategoryId == categoryId; });

            if (item != null) {
                // Shifts the content vertically by the gap between the top of categoriesRoot and
                // the item. For example, with the top at 800 and the item at 500, the content
                // moves up by 300 so the item lands at the top.
                Vector3 dest = new Vector3(contentRoot.position.x, contentRoot.position.y + (TransformUtils.GetRectTransformTop(categoriesRoot as RectTransform) - item.gameObject.transform.position.y), contentRoot.position.z);

                CoolestTween.moveTo(contentRoot.transform, dest, 0.3f, null);
            }
        }
        #endregion
    }
}
