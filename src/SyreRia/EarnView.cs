using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>What an offer earns: tokens and reward points, each shown only when there are some.</summary>
    public class EarnView : MonoBehaviour
    {
        private const string EARN_FORMAT = "{0:n0}";

        [SerializeField]
        private GameObject tokensPanel;
        [SerializeField]
        private Text tokensText;
        [SerializeField]
        private Transform tokenIcon;

        [SerializeField]
        private GameObject rewardPointsPanel;
        [SerializeField]
        private Text rewardPointsText;
        [SerializeField]
        private Transform rpIcon;

        [SerializeField]
        private Transform creditIcon;

        public Vector3 TokenIconPosition
        {
            get
            {
                return tokenIcon.position;
            }
        }

        public Vector3 RpIconPosition
        {
            get
            {
                return rpIcon.position;
            }
        }

        public Vector3 CreditIconPosition
        {
            get
            {
                return creditIcon.position;
            }
        }

        public void SetEarns(int tokensToEarn, int rewardsToEarn)
        {
            tokensText.text = string.Format(EARN_FORMAT, tokensToEarn);
            tokensPanel.SetActive(tokensToEarn > 0);

            rewardPointsText.text = string.Format(EARN_FORMAT, rewardsToEarn);
            rewardPointsPanel.SetActive(rewardsToEarn > 0);
        }
    }
}
