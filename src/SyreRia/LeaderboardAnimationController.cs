using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    /// <summary>Shows a leaderboard area: the rows change, and once the list has scrolled (IsScrollStopped) the player's
    /// row is highlighted outside submit mode (the submit row marks itself).</summary>
    public class LeaderboardAnimationController : MonoBehaviour
    {
        private const float SCROLL_TIME = 0.5f;
        private const float HIGHLIGHT_SCALE = 1.1f;
        private static readonly Color HIGHLIGHT_COLOR = new Color(0.074f, 0.56f, 0f);

        private List<LeaderboardScoreItem> items = new List<LeaderboardScoreItem>();
        private bool isScrollStopped;

        public bool IsScrollStopped
        {
            get
            {
                return isScrollStopped;
            }
        }

        public void SetItems(List<LeaderboardScoreItem> playerViews)
        {
            items = playerViews;
        }

        public void ShowAndHighLight(Action changeLeaderboardAreaView, bool submit)
        {
            StopAllCoroutines();
            StartCoroutine(showAndHighLight(changeLeaderboardAreaView, submit));
        }

        private IEnumerator showAndHighLight(Action changeLeaderboardAreaView, bool submit)
        {
            isScrollStopped = false;

            foreach (LeaderboardScoreItem item in items)
            {
                if (item != null && item.gameObject.activeSelf)
                {
                    item.ResetView();
                }
            }

            changeLeaderboardAreaView();

            yield return new WaitForSeconds(SCROLL_TIME);

            if (!submit)
            {
                LeaderboardScoreItem playerItem = findPlayerItem();
                if (playerItem != null)
                {
                    playerItem.transform.localScale *= HIGHLIGHT_SCALE;
                    playerItem.BackImage.color = HIGHLIGHT_COLOR;
                    playerItem.BackImage.enabled = true;
                }
            }

            isScrollStopped = true;
        }

        private LeaderboardScoreItem findPlayerItem()
        {
            UserPremiumPassGameInfo info = GALROREL.I.Games.PremiumPassGameInfo;
            if (info == null)
            {
                return null;
            }

            return items.Find(item => item != null && item.gameObject.activeSelf && item.Id == info.ID);
        }
    }
}
