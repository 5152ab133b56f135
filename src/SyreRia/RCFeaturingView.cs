/*
 * Builds a row of featured reward items. Initialize stores the reward center and requests the
 * featured rewards and then the entries. Only after both answers arrive does showItems replace any
 * existing items with new instances. An item gets its entry when the reward is a prize drawing and
 * the entries request succeeded. Clicking an item hands its reward to the reward center's claim
 * flow. UpdateContent refreshes the existing items in place, and the prev and next handlers slide
 * the content root sideways by a fixed step with a tween, doing nothing at either end.
 */
using UnityEngine;

using System.Collections.Generic;

namespace SyreRia
{
    // Provides control and data bindings of featuring in Reward Center Main page.
    //
    public class RCFeaturingView : MonoBehaviour
    {
        [SerializeField]
        private Transform contentRoot;

        /// <summary>
        /// Set in the inspector or, if left empty, loaded from Resources in Awake.
        /// </summary>
        [SerializeField]
        private RCRewardItem rewardItemPrefab;

        // List of featured reward items.
        private List<RCRewardItem> rewardItems;

        /// <summary>
        /// Read by the click handler, so Initialize must set it before any item is clicked.
        /// </summary>
        private RewardCenterPopup rewardCenter;

        // -------------------------------------------------------------------
        // Public
        // -------------------------------------------------------------------

        // Initializes RCFeaturingView.
        public void Initialize(RewardCenterPopup rewardCenter)
        {
            this.rewardCenter = rewardCenter;

            // The list is created here, so UpdateContent and clearRewardItems need Initialize to
            // have run first.
            rewardItems = new List<RCRewardItem>();

            loadRewards(0, 10000);  // load all rewards
        }

        // Updates content of items on view.
        public void UpdateContent()
        {
            for (var i = 0; i < rewardItems.Count; i++)
            {
                rewardItems[i].Refresh();
            }
        }

        // -------------------------------------------------------------------
        // Private
        // -------------------------------------------------------------------

        // Loads list of rewards for featuring and then loads reward entries data for items.
        private void loadRewards(int page, int count)
        {
            // The callbacks check this != null because the view can be destroyed before a response
            // arrives. Unity's overloaded equality makes a destroyed component compare equal to
            // null, so no items are built on a destroyed view.
            GALROREL.I.Rewards.LoadFeaturedRewards(delegate(RewardsResponse response) {
                if (this != null)
                {
                    if (response.IsSuccess)
                    {
                        if (this != null)
                        {
                            // Entries are requested only after the rewards succeed. If the entries
                            // request fails, showItems still lists the rewards, just without
                            // entries.
                            GALROREL.I.Rewards.LoadEntries(delegate(RewardEntriesResponse entriesResponse) {
                                if (this != null)
                                {
                                    showItems(page, count, response.Rewards, entriesResponse);
                                }
                            });
                        }
                    }
                    else
                    {
                        // On failure nothing is built and any existing items stay as they are.
                        Debug.LogError(response.Error.Message);
                    }
                }
            }, page, count);
        }

        // Creates featuring items
        private void showItems(int page, int count, Reward[] rewards, RewardEntriesResponse entries)
        {
            // Clearing first makes a repeated load replace the items instead of appending
            // duplicates.
            clearRewardItems();
            foreach (Reward reward in rewards)
            {
                // The lookup runs only for prize-drawing rewards when the entries response
                // succeeded. A missing entry falls back to an item without an entry.
                var entry = (reward.PrizeDrawing && entries.IsSuccess)? entries.GetEntryForRewardId(reward.Id) : null;
                if (entry != null)
                {
                    rewardItems.Add(createRewardItem(reward, entry));
                }
                else
                {
                    rewardItems.Add(createRewardItem(reward));
                }
            }
        }

        // Creates reward item for featuring.
        private RCRewardItem createRewardItem(Reward reward, RalviDor.RewardEntry entry = null)
        {
            var item = GameObject.Instantiate(rewardItemPrefab);
            // Passing false keeps the item's local layout values instead of preserving its world
            // position, which is what UI children under a layout root need.
            item.transform.SetParent(contentRoot, false);
            item.Initialize(reward, entry);
            item.SetClickHandler(onRewardItemClicked);
            return item;
        }

        // Removes rewards items from list.
        private void clearRewardItems()
        {
            foreach (RCRewardItem item in rewardItems)
            {
                // Destroy takes effect at the end of the frame, but the list is cleared
                // immediately, so only the new items are tracked.
                Destroy(item.gameObject);
            }

            rewardItems.Clear();
        }

        // Initializes all prefabs.
        private void initializePrefabs()
        {
            if (rewardItemPrefab == null)
            {
                rewardItemPrefab = Resources.Load<RCRewardItem>("Prefabs/RewardCenter/RCFeaturedItem");
            }
        }

        // Reward item click listener.
        private void onRewardItemClicked(RCRewardItem item, Reward reward)
        {
            rewardCenter.StartRewardClaimFlow(reward);
            GALROREL.I.Analytics.TrackEvent("Reward Center Item Clicked", "reward_id", reward.Id);
        }

        public void onPrevButtonClicked()
        {
            // An anchored x between 0 and 10 counts as already at the start, so nothing moves. For
            // example, x = 5 returns, while x = -300 moves.
            float posx = contentRoot.GetComponent<RectTransform>().anchoredPosition.x;
            if(posx >= 0f && posx <= 10f)
            {
                return;
            }
            // Moves by 4 world units to the right, not anchored pixels, over 0.4 seconds with
            // linear easing; z is set to 1.
            Vector3 movePos = new Vector3(contentRoot.position.x + 4.0f, contentRoot.position.y, 1f);
            CoolestTween.moveTo(contentRoot, movePos, 0.4f, new CTweenConfig().setDelay(0f).setEaseType(CTEaseType.Linear));
        }

        public void onNextButtonClicked()
        {
            RectTransform rt = contentRoot.GetComponent<RectTransform>();
            // Stops once the anchored x has moved left by at least the content width. For example,
            // with a width of 800 it stops at x = -800 or lower.
            if(rt.anchoredPosition.x <= - rt.sizeDelta.x)
            {
                return;
            }
            Vector3 movePos = new Vector3(contentRoot.position.x - 4.0f, contentRoot.position.y, 1f);
            CoolestTween.moveTo(contentRoot, movePos, 0.4f, new CTweenConfig().setDelay(0f).setEaseType(CTEaseType.Linear));
        }

        // -------------------------------------------------------------------
        // Mono
        // -------------------------------------------------------------------

        void Awake()
        {
            // The prefab fallback runs in Awake, before Initialize creates any items.
            initializePrefabs();
        }

        void Start()
        {
            
        }
    }
}
