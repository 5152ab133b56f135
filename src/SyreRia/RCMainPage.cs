/*
 * Builds the main reward center page. Initialize stores the handler, sets up the featuring view
 * with the rewardCenter field, and requests the reward categories. When they arrive, categories
 * disabled in settings are removed, the rest are sorted by Index, and one item is created per
 * category. Clicking a category asks the reward center to show that category's page along with the
 * whole filtered list. Close and Back report their result to the handler and hide the page.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace SyreRia
{
    // Provides all UI elements bindings and controlls for the Main page of RC.
    //
    public class RCMainPage : RCAbstractPage
    {

        /// <summary>
        /// Result passed to the handler when the page closes.
        /// </summary>
        public enum Result
        {
            Close,
            Back
        }

        public delegate void Handler(Result result);

        // -------------------------------------------------------------------
        // Inspector
        // -------------------------------------------------------------------

        [SerializeField]
        private RCFeaturingView featuringView;           // Reference to featuring control.

        [SerializeField]
        private Transform categoryRoot;

        [SerializeField]
        private RCCategoryItem categoryItemPrefab;

        // -------------------------------------------------------------------
        // Private properties
        // -------------------------------------------------------------------

        private Handler handler;

        /// <summary>
        /// Filtered and sorted categories kept for category clicks; null until the response
        /// arrives.
        /// </summary>
        private RewardCategory[] categories;

        // -------------------------------------------------------------------
        // Public
        // -------------------------------------------------------------------

        // Initializes Main page
        public void Initialize(Handler handler = null)
        {
            this.handler = handler;

            // The featuring view and the categories load independently; neither waits for the
            // other.
            featuringView.Initialize(rewardCenter);
            loadCategories();
        }

        /// <summary>
        /// Refreshes the content of the featuring view.
        /// </summary>
        public override void Refresh()
        {
            featuringView.UpdateContent();
        }

        public void OnCloseButtonClicked()
        {
            setResult(Result.Close);
        }

        public void OnBackButtonClicked()
        {
            setResult(Result.Back);
        }

        // -------------------------------------------------------------------
        // Private
        // -------------------------------------------------------------------

        private void loadCategories()
        {
            GALROREL.I.Rewards.LoadCategories(delegate(RewardCategoriesResponse response) {
                // Success is tested before the destroyed-object check, so a failure is logged even
                // if the page is already gone.
                if (response.IsSuccess)
                {
                    if (this != null)
                    {
                        showCategories(response.Categories);
                    }
                }
                else
                {
                    Debug.LogError(response.Error.Message);
                }
            });
        }

        private void showCategories(RewardCategory[] categories)
        {
            // Copies into lists so the removals below leave the response and settings arrays
            // untouched.
            var disabledCategories = new List<string>(GALROREL.I.Settings.Settings.DisabledRewardCategories);
            var realcategories = new List<RewardCategory>(categories);

            foreach (string category in disabledCategories)
            {
                // FindIndex finds only the first category with a matching SearchKey, and a
                // disabled key missing from the response is ignored. For example, categories A, B,
                // C with B disabled leave A and C.
                int index = realcategories.FindIndex(obj => obj.SearchKey == category);
                if (index >= 0)
                {
                    realcategories.RemoveAt(index);
                }
            }

            // OrderBy is stable, so categories with equal Index keep their response order. For
            // example, Index values 3, 1, 2 become 1, 2, 3.
            realcategories = realcategories.OrderBy(x => x.Index).ToList();
            // The array handed to category pages holds exactly the categories shown.
            this.categories = realcategories.ToArray();

            // Items are appended under categoryRoot without clearing it first.
            foreach (RewardCategory category in realcategories)
            {
                createCategoryItem(category);
            }
        }

        private RCCategoryItem createCategoryItem(RewardCategory category)
        {
            var item = GameObject.Instantiate(categoryItemPrefab);
            // Passing false keeps the item's local layout values under the root.
            item.transform.SetParent(categoryRoot, false);
            item.Initialize(category);
            item.SetClickHandler(onCategoryItemClicked);

            return item;
        }

        private void onCategoryItemClicked(RCCategoryItem item, RewardCategory category)
        {
            // Passes the full filtered list along with the clicked category.
            rewardCenter.ShowCategoryPage(category, categories);
        }

        // Initializes all prefabs.
        private void initializePrefabs()
        {
            // Falls back to the Resources prefab only when none was assigned in the inspector.
            if (categoryItemPrefab == null)
            {
                categoryItemPrefab = Resources.Load<RCCategoryItem>("Prefabs/RewardCenter/RCCategoryItem");
            }
        }

        /// <summary>
        /// The handler runs before Hide; with no handler the page only hides.
        /// </summary>
        void setResult(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }

        // -------------------------------------------------------------------
        // Mono
        // -------------------------------------------------------------------

        void Awake()
        {
            initializePrefabs();
        }

        void Start()
        {
            
        }
    }
}
