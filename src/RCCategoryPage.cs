/*
 * Lists the rewards of one category as item widgets under a content root, and reloads them when
 * another category tab is picked. Initialize stores the category and starts an asynchronous fetch.
 * A reply is used only if the page still exists and its current category still matches, so a late
 * reply for an earlier tab is dropped. Clicking an item starts the reward center's claim flow. The
 * close and back buttons report their result to the stored handler, and then the page hides
 * itself.
 */
using System.Collections.Generic;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
using RalviDor;


public class RCCategoryPage : RCAbstractPage
{
	public delegate void Handler(Result result);

	public enum Result { Close, Back }

	[SerializeField]
	private Transform contentRoot;
	[SerializeField]
	private Text categoryText;
	[SerializeField]
	private UITabController categoryTabs;
	[SerializeField]
	private RCRewardItem rewardItemPrefab;
    [SerializeField]
    private UITab categoryTabPrefab;

	private Handler handler;
	private RewardCategory category;
	private RewardCategory[] categories;
	/// <summary>
	/// Holds the widgets now on screen; they are destroyed and the list is cleared before each new
	/// set is built.
	/// </summary>
	private List<RCRewardItem> rewardItems;

	public void Initialize(RewardCategory category, RewardCategory[] categories, Handler handler = null)
	{
		this.handler = handler;
		this.category = category;
		this.categories = categories;
		this.rewardItems = new List<RCRewardItem>();

		categoryText.text = category.Name;

		// The first load asks for page 0 with up to 60 rewards, while a tab switch asks for up to
		// 10000.
		loadRewards(category, 0, 60);
	}

	public override void Refresh()
	{
		foreach (RCRewardItem rewardItem in rewardItems)
		{
			rewardItem.Refresh();
		}
	}

	public void OnCloseButtonClicked()
	{
		setResult(Result.Close);
	}

	public void OnBackButtonClicked()
	{
		setResult(Result.Back);
	}

	private void createTabs()
	{
		foreach (RewardCategory category in categories)
		{
			categoryTabs.AddTab(createCategoryTab(category));
		}

		for (int i = 0; i < categories.Length; i++)
		{
			if (categories[i].SearchKey == category.SearchKey)
			{
				categoryTabs.SelectTab(i);
				break;
			}
		}
	}

	private void loadRewards(RewardCategory category, int page, int count)
	{
		GALROREL.I.Rewards.LoadRewards(category.SearchKey, delegate(RewardsResponse response) {
			// Unity reports a destroyed component as null, so replies that arrive after the page
			// is gone are ignored.
			if (this != null)
			{
				if (response.IsSuccess)
				{
					// Entries are fetched after the rewards so that prize-drawing items can show
					// their entry. If the entries call fails, the rewards still show, just without
					// entries.
					GALROREL.I.Rewards.LoadEntries(delegate(RewardEntriesResponse entriesResponse) {
						// Compares against the category captured by this call, so a reply for a
						// tab that is no longer selected is discarded.
						if (this != null && this.category == category)
						{
							clearRewards();
							showItems(page, count, response.Rewards, entriesResponse);
						}
					});

				}
				else
				{
					Debug.LogError(response.Error.Message);
				}
			}
		}, page, count);
	}

	private void clearRewards()
	{
		foreach (RCRewardItem rewardItem in rewardItems)
		{
			Destroy(rewardItem.gameObject);
		}
		rewardItems.Clear();
	}

	private void showItems(int page, int count, Reward[] rewards, RewardEntriesResponse entries)
	{
		var orderedRewards = new List<Reward>(rewards);
		// Sorts by ascending Value; for example, values 50, 10 and 30 show as 10, 30, 50.
		orderedRewards.Sort(delegate (Reward x, Reward y) { return (int)(x.Value - y.Value); });

		foreach (Reward reward in orderedRewards)
		{
			// An entry is looked up only for prize-drawing rewards and only when the entries call
			// succeeded. Otherwise the item is built with no entry.
			RewardEntry entry = reward.PrizeDrawing && entries.IsSuccess ? entries.GetEntryForRewardId(reward.Id) : null;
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

	private RCRewardItem createRewardItem(Reward reward, RewardEntry entry = null)
	{
		RCRewardItem item = Instantiate(rewardItemPrefab);
		item.transform.SetParent(contentRoot, false);
		item.Initialize(reward, entry);		
		item.SetClickHandler(onRewardItemClicked);
		return item;
	}

	private UITab createCategoryTab(RewardCategory category)
	{
		UITab tab = Instantiate(categoryTabPrefab);
		tab.SetText(category.Name);		
		return tab;
	}

	private void initializePrefabs()
	{
		if (rewardItemPrefab == null)
		{
			rewardItemPrefab = Resources.Load<RCRewardItem>("Prefabs/RewardCenter/RCRewardItem");
		}
        if (categoryTabPrefab == null)
        {
            categoryTabPrefab = Resources.Load<UITab>("Prefabs/RewardCenter/RCCategoryTab");
        }
    }

	private void onCategoryTabSelect(UITabController.AbstractUITab tab)
	{
		int index = categoryTabs.GetTabIndex(tab);
		RewardCategory category = categories[index];
		// Reselecting the category already shown does nothing, so it causes no reload.
		if (category != this.category)
		{
			this.category = category;

			clearRewards();

		    loadRewards(category, 0, 10000);
		}
	}

	private void onRewardItemClicked(RCRewardItem item, Reward reward)
	{
		rewardCenter.StartRewardClaimFlow(reward);
		GALROREL.I.Analytics.TrackEvent("Reward Center Item Clicked", new object[]{"reward_id", reward.Id});
	}

	private void setResult(Result result)
	{
		if (handler != null)
		{
			handler(result);
		}
		Hide();
	}

	private void Awake()
	{
		initializePrefabs();
		categoryTabs.TabSelectEvent += onCategoryTabSelect;
	}
}
