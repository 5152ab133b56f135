/*
 * Shows the reward center's landscape main page: one tab per reward category and a list of reward
 * items for the selected tab. Initialize starts an asynchronous category load, and showCategories
 * builds the tab list with a local Featured entry first. Selecting a tab clears the list, shows a
 * spinning loader and loads that category's rewards, then the entries that give prize drawings
 * their counts. The categories list and the tab controller share one index order, which
 * onCategoryTabSelect relies on to map a tab back to its category. Async callbacks check that the
 * page still exists and that its category is still current before touching the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using RalviDor;

namespace SyreRia
{
    public class RCMainPageLandscape : RCAbstractPage
    {
        public enum Result
        {
            Close,
            Back,
            Terms,
        }

        [SerializeField]
        UITabController UITabController;
        [SerializeField]
        UITab categoryTabPrefab;
        [SerializeField]
        RCRewardItemLandscape rewardItemPrefab;
        [SerializeField]
        Transform rewardRoot;
        [SerializeField]
        Transform categoryRoot;
        [SerializeField]
        Image LoaderImage;

        [SerializeField]
        GameObject Disclaimer;

        /// <summary>
        /// Returns whether the page should hide after the result; with no handler it always hides.
        /// </summary>
        public delegate bool Handler(Result result);
        Handler handler;

        /// <summary>
        /// Same order as the tabs, with Featured at index 0.
        /// </summary>
        List<RewardCategory> categories;
        /// <summary>
        /// The category currently shown; async callbacks compare against it to drop results for a
        /// tab that is no longer selected.
        /// </summary>
        RewardCategory category;
        List<RCRewardItem> rewardItems;

        private RCCategoryTabLandscape rewardCategoryTab;
        private UITabController.AbstractUITab selectedTab;

        public RCMainPageLandscape()
        {
        }

        /// <summary>
        /// The lists must exist before loadCategories, since its callback adds to them; the
        /// disclaimer is set at once, while categories arrive later.
        /// </summary>
        public void Initialize(bool showDisclaimer, Handler handler = null)
        {
            this.handler = handler;
            this.rewardItems = new List<RCRewardItem>();
            this.categories = new List<RewardCategory>();
            this.loadCategories();

            Disclaimer.SetActive(showDisclaimer);

        }

        /// <summary>
        /// Items refresh at once. Entry counts update only after LoadEntries answers, and only for
        /// prize drawings that have an entry in a successful response.
        /// </summary>
        public override void Refresh()
        {
            foreach (RCRewardItem rewardItem in this.rewardItems)
            {
                rewardItem.Refresh();
            }

            GALROREL.I.Rewards.LoadEntries((entriesResponse) =>
            {
                foreach (RCRewardItemLandscape rewardItem in this.rewardItems)
                {
                    RewardEntry entry = rewardItem.Reward.PrizeDrawing && entriesResponse.IsSuccess ? entriesResponse.GetEntryForRewardId(rewardItem.Reward.Id) : null;

                    if (entry != null)
                    {
                        rewardItem.SetEntriesCount(entry);
                    }
                }
            });
        }

        private void createTabs()
        {
            foreach (RewardCategory category in this.categories)
            {
                this.UITabController.AddTab(this.createCategoryTab(category));
            }
        }

        private UITab createCategoryTab(RewardCategory category)
        {
            UITab tab = Instantiate(this.categoryTabPrefab);
            string tabName = category.Name;
            // Splits at the first space only, so "Prize Drawings" shows as "Prize" over
            // "Drawings", "Gift Cards Now" shows as "Gift" over "Cards Now", and a single word
            // stays on one line.
            string[] tabStrings = tabName.Split(new string[] { " " }, 2, StringSplitOptions.None);
            if (tabStrings != null && tabStrings.Length == 2)
            {
                tabName = tabStrings[0] + System.Environment.NewLine + tabStrings[1];
            }
            tab.SetText(tabName);
            tab.GetComponent<RCCategoryTabLandscape>().Initialize(category);
            return tab; 
        }

        private void clearRewards()
        {
            foreach (RCRewardItem rewardItem in this.rewardItems)
            {
                Destroy(rewardItem.gameObject);
            }

            this.rewardItems.Clear();
        }

        /// <summary>
        /// Featured keeps the server's order. Other categories sort by Value ascending, and Prize
        /// Drawings is then re-sorted by end time truncated to the minute. LINQ OrderBy is stable,
        /// so drawings ending at 14:05:10 and 14:05:50 compare equal and keep their value order.
        /// </summary>
        private void showItems(int page, int count, Reward[] rewards, RewardEntriesResponse entries)
        {
            List<Reward> rewardList = new List<Reward>(rewards);
            if (this.category.Name != "Featured")
            {
                rewardList.Sort((x, y) => { return (int)(x.Value - y.Value); });

                if (this.category.Name.Equals("Prize Drawings"))
                {
                    rewardList = rewardList.OrderBy(x => new DateTime(x.EndsAt.Year, x.EndsAt.Month, x.EndsAt.Day, x.EndsAt.Hour, x.EndsAt.Minute, 0)).ToList();
                }
            }

            foreach (Reward reward in rewardList)
            {
                // An entry is looked up only for prize drawings and only when the entries call
                // succeeded; every other reward gets an item without one.
                RewardEntry entry = reward.PrizeDrawing && entries.IsSuccess ? entries.GetEntryForRewardId(reward.Id) : null;

                if (entry != null)
                {
                    this.rewardItems.Add(this.createRewardItem(reward, entry));
                }
                else
                {
                    this.rewardItems.Add(this.createRewardItem(reward));
                }
            }
        }

        private RCRewardItem createRewardItem(Reward reward, RewardEntry entry = null)
        {
            RCRewardItemLandscape item = Instantiate(this.rewardItemPrefab);
            item.transform.SetParent(this.rewardRoot, false);
            item.Initialize(reward, entry);
            item.SetClickHandler(this.onRewardItemClicked);

            return item;
        }

        private RewardCategory createFeaturedCategory()
        {
            return new RewardCategory()
            {
                Name = "Featured",
                SearchKey = "FEATURED",
                Index = 0
            };
        }

        /// <summary>
        /// The this != null test uses Unity's overloaded equality, so a page destroyed before the
        /// response arrives is left alone; on failure no tabs are built.
        /// </summary>
        private void loadCategories()
        {
            GALROREL.I.Rewards.LoadCategories((response) =>
            {
                if (response.IsSuccess)
                {
                    if (this != null)
                    {
                        this.showCategories(response.Categories);
                    }
                }
                else
                {
                    Debug.LogError(response.Error.Message);
                }
            });
        }

        /// <summary>
        /// Rewards and entries come from two chained calls. The old items are cleared and the new
        /// ones shown only after both return, and only if the same category is still selected, so a
        /// slow response for an earlier tab cannot replace the current list.
        /// </summary>
        private void loadRewards(RewardCategory category, int page, int count)
        {
            GALROREL.I.Rewards.LoadRewards(category.SearchKey, (response) =>
            {
                if (this != null)
                {
                    if (response.IsSuccess)
                    {
                        GALROREL.I.Rewards.LoadEntries((entriesResponse) =>
                        {
                            if (this != null && this.category == category)
                            {
                                this.clearRewards();
                                this.LoaderImage.gameObject.SetActive(false);
                                this.showItems(page, count, response.Rewards, entriesResponse);
                            }
                        });
                    }
                    else
                    {
                        Debug.LogError(response.Error.Message);
                        // The loader is hidden only for the current category, so a failed load for
                        // an old tab leaves the current tab's spinner running.
                        if (this.category == category)
                            this.LoaderImage.gameObject.SetActive(false);
                    }
                }
            }, page, count);
        }

        private void showCategories(RewardCategory[] categories)
        {
            List<string> disabledCategories = new List<string>(GALROREL.I.Settings.Settings.DisabledRewardCategories);
            List<RewardCategory> categoryList = new List<RewardCategory>(categories);

            // FindIndex removes only the first category matching each disabled search key.
            foreach (string category in disabledCategories)
            {
                int categoryIndex = categoryList.FindIndex(obj => obj.SearchKey == category);
                if (categoryIndex >= 0)
                {
                    categoryList.RemoveAt(categoryIndex);
                }
            }
            // Featured is added before the server categories are sorted by Index and appended, so
            // it is always the first tab, which the SelectTab(0) below picks.
            this.categories.Add(createFeaturedCategory());
            categoryList = categoryList.OrderBy(x => x.Index).ToList();
            this.categories.AddRange(categoryList);
            this.createTabs();

            if (this.categories.Count > 0)
            {
                this.UITabController.SelectTab(0);
            }
        }
        

        /// <summary>
        /// Falls back to prefabs under Resources when none are assigned in the inspector; called
        /// from Awake.
        /// </summary>
        private void initializePrefabs()
        {
            if (this.rewardItemPrefab == null)
            {
                this.rewardItemPrefab = Resources.Load<RCRewardItemLandscape>("Prefabs/RewardCenterLandscape/RCRewardItem");
            }

            if (this.categoryTabPrefab == null)
            {
                this.categoryTabPrefab = Resources.Load<UITab>("Prefabs/RewardCenterLandscape/RCCategoryTab");
            }
        }

        private void setResult(Result result)
        {
            bool hide = true;

            if (this.handler != null)
            {
                hide = this.handler(result);
            }

            if (hide == true)
            {
                this.Hide();
            }
        }

        private void onCategoryTabSelect(UITabController.AbstractUITab tab)
        {
            // Runs before selectedTab is updated, so it can switch off the previously selected
            // tab's image.
            this.setTabIconsEnable(tab);

            this.selectedTab = tab;
            int tabIndex = this.UITabController.GetTabIndex(tab);
            RewardCategory category = this.categories[tabIndex];

            // Reselecting the shown category does nothing. A new one clears the list at once and
            // requests up to 10000 rewards starting at page 0.
            if (category != this.category)
            {
                this.category = category;
                this.clearRewards();
                this.LoaderImage.gameObject.SetActive(true);
                this.loadRewards(category, 0, 10000);
            }
        }

        private void setTabIconsEnable(UITabController.AbstractUITab tab)
        {
            if (this.selectedTab != null)
            {
                this.selectedTab.GetComponent<RCCategoryTabLandscape>().setImageEnabled(false);
            }

            tab.GetComponent<RCCategoryTabLandscape>().setImageEnabled(true);
        }

        private void onRewardItemClicked(RCRewardItem item, Reward reward)
        {
            this.rewardCenter.StartRewardClaimFlow(reward, null);
            GALROREL.I.Analytics.TrackEvent("Reward Center Item Clicked", "reward_id", reward.Id);
        }

        public void OnCloseButtonClicked()
        {
            this.setResult(Result.Close);
        }

        public void OnBackButtonClicked()
        {
            this.setResult(Result.Back);
        }

        public void OnTermsClicked()
        {
            this.setResult(Result.Terms);
        }

        private void Awake()
        {
            this.initializePrefabs();
            this.UITabController.TabSelectEvent += this.onCategoryTabSelect;
        }

        private void Start()
        {
        }

        /// <summary>
        /// Spins the loader around its z axis at 400 degrees per second while it is visible; at
        /// Time.time 1.5 the z angle is set to -600.
        /// </summary>
        private void Update()
        {
            if(this.LoaderImage.gameObject.activeSelf)
                this.LoaderImage.transform.eulerAngles = Vector3.back * Time.time * 400;
        }
    }
}
