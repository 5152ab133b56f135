using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>A line that scrolls across the food menu telling what an order earns: one pass takes the bonus message
    /// time. Hidden when an order earns nothing.</summary>
    public class FOScrollingMarqueeView : MonoBehaviour
    {
        private const string MESSAGE_FORMAT = "Order food and earn {0}!";

        [SerializeField]
        private Text messageText;

        private float passTime;
        private float elapsed;

        public void Initialize(int orderFoodTokens, int orderFoodCredits, int orderFoodRewardPoints, int orderFoodBonusMessageTimer)
        {
            var earns = new List<string>();

            if (GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS)
            {
                addEarn(earns, orderFoodCredits, "Credits");
            }
            else
            {
                addEarn(earns, orderFoodTokens, "Tokens");
            }
            addEarn(earns, orderFoodRewardPoints, "Reward Points");

            messageText.text = string.Format(MESSAGE_FORMAT, string.Join(" and ", earns.ToArray()));
            passTime = orderFoodBonusMessageTimer;
            elapsed = 0f;

            gameObject.SetActive(earns.Count > 0);
        }

        private void addEarn(List<string> earns, int amount, string name)
        {
            if (amount > 0)
            {
                earns.Add(string.Format("{0:n0} {1}", amount, name));
            }
        }

        private void Update()
        {
            if (passTime <= 0f)
            {
                return;
            }

            elapsed = (elapsed + Time.deltaTime) % passTime;

            float width = ((RectTransform)transform).sizeDelta.x;
            RectTransform message = messageText.rectTransform;
            message.anchoredPosition = new Vector2(Mathf.Lerp(width, -width, elapsed / passTime), message.anchoredPosition.y);
        }
    }
}
