/*
 * Confirms a finished survey. Initialize shows the earned tokens and reward points and starts a
 * particle animation for the same amounts, and both the OK and close buttons call the handler and
 * then hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class SurveyCompletePopup : AbstractPopup
    {
        public delegate void Handler();

        private Handler handler;

        [SerializeField]
        private EarnView surveyItem;

        protected override void Awake()
        {
            base.Awake();
        }

        public void Initialize(int earnedTokens, int earnedRp, Handler handler)
        {
            this.handler = handler;
            surveyItem.SetEarns(earnedTokens, earnedRp);
            // Credits are passed as 0, and all three icon positions are passed as Vector3.zero.
            GALROREL.I.Animations.MoveParticles(earnedTokens, earnedRp, 0, transform, Vector3.zero, Vector3.zero, Vector3.zero);
        }

        public void OnOKButtonClicked()
        {
            resolve();
        }

        public void OnCloseButtonClicked()
        {
            resolve();
        }

        protected void resolve()
        {
            if (handler != null)
            {
                handler();
            }
            Hide();
        }
    }
}
