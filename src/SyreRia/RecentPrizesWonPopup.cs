/*
 * Lists recent prize wins loaded from the rewards service. Initialize shows a spinning loader and
 * requests the wins. On success the callback removes any items already listed, hides the loader
 * and creates one item per win from a prefab under rewardRoot, newest day first. A failed request
 * only logs the error, so the loader keeps spinning. The close and start-winning buttons report
 * their result to the handler and hide the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviDor;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class RecentPrizesWonPopup : AbstractPopup
    {

        [SerializeField] private RecentPrizesWonItem recentRewardItemPrefab;
        [SerializeField] private Transform rewardRoot;
        [SerializeField] private Image LoaderImage;
        [SerializeField] private Button startWinningButton;
        [SerializeField] private Button closeButton;
        
        private Handler handler;
        /// <summary>
        /// Items currently shown; clearRecentRewards destroys their objects and empties the list.
        /// </summary>
        private List<RecentPrizesWonItem> recentRewardItems;
        
        public delegate void Handler(Result result);

        public enum Result
        {
            Close,
            StartWinning
        }

        public void Initialize(Handler handler = null)
        {
            this.handler = handler;
            recentRewardItems = new List<RecentPrizesWonItem>();
            LoaderImage.gameObject.SetActive(true);
            loadRewards();
        }

        private void clearRecentRewards()
        {
            foreach (var item in recentRewardItems)
            {
                Destroy(item.gameObject);
            }

            recentRewardItems.Clear();
        }

        private void showItems(RecentWinReward[] recentRewards)
        {
            var items = new List<RecentWinReward>(recentRewards);
            // Sorting uses only the date part of CreatedAt. OrderByDescending is stable, so wins
            // from the same day keep the order they had in the response.
            items = items.OrderByDescending(x => new DateTime(x.CreatedAt.Year, x.CreatedAt.Month, x.CreatedAt.Day)).ToList();
            foreach (var item in items)
            {
                recentRewardItems.Add(createRewardItem(item));
            }
        }

        private RecentPrizesWonItem createRewardItem(RecentWinReward reward)
        {
            var rewardItem = Instantiate(recentRewardItemPrefab);
            // Passing false for worldPositionStays keeps the prefab's local layout under
            // rewardRoot.
            rewardItem.transform.SetParent(rewardRoot, false);
            rewardItem.Initialize(reward);

            return rewardItem;
        }

        private void loadRewards()
        {
            GALROREL.I.Rewards.LoadRecentWins((RecentWinsResponse response) =>
            {
                if (response.IsSuccess)
                {
                    // Old items are removed right before the new ones are added, inside the same
                    // callback.
                    clearRecentRewards();
                    LoaderImage.gameObject.SetActive(false);
                    showItems(response.Wins);
                }
                else
                {
                    Debug.LogError(response.Error.Message);
                }
            });    
        }

        private void initializePrefabs()
        {
            if (recentRewardItemPrefab == null)
            {
                // Loads the prefab from Resources only when none is assigned in the inspector.
                recentRewardItemPrefab = Resources.Load<RecentPrizesWonItem>("Prefabs/UI/RecentPrizesWonItem");
            }
        }

        private void setResult(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }

        private void onCloseButtonClicked()
        {
             setResult(Result.Close);
        }

        private void onStartWinningButtonClicked()
        {
            setResult(Result.StartWinning);
        }

        private void Awake()
        {
            initializePrefabs();
        }

        private void Start()
        {
            startWinningButton.onClick.AddListener(onStartWinningButtonClicked);
            closeButton.onClick.AddListener(onCloseButtonClicked);
        }

        private void Update()
        {
            if (LoaderImage.gameObject.activeSelf)
            {
                // The rotation angle grows by 400 degrees per second of Time.time around the
                // negative z axis.
                LoaderImage.transform.eulerAngles = Vector3.back * Time.time * 400;
            }
        }
    }
}
