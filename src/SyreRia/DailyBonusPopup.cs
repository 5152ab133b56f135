using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class DailyBonusPopup : AbstractPopup
    {
        #region Constants and Nested Types

        public delegate void Handler(Result result);

        public enum Result { Claim, Close };
        #endregion


        #region Inspector Variables

        /// <summary>
        /// Public field, assigned in the inspector.
        /// </summary>
        public Text DailyBonusText;
        #endregion


        #region Private Variables

        private Handler handler;
        #endregion


        #region Methods

        public void Initialize(int signUpBonus, Handler handler)
        {
            this.handler = handler;
            
            // There is no number formatting here, so 1500 shows as "1500 Daily Bonus".
            this.DailyBonusText.text = signUpBonus + " Daily Bonus";
            
            // Particles start as soon as Initialize runs, before the user presses either button.
            GALROREL.I.Animations.MoveParticles(signUpBonus, 0, 0, this.transform);
        }

        /// <summary>
        /// Executes the passed-in handler (probably navigating somewhere), and then pops down the popup
        /// </summary>
        protected void resolve(Result result)
        {
            // A null handler is allowed, and the popup still hides.
            if (this.handler != null)
            {
                this.handler.Invoke(result);
            }

            Hide();
        }

        #endregion


        #region Unity UI Events

        /// <summary>
        /// Goes to claim the bonus -- tells the parent that the user wants to claim it
        /// </summary>
        public void OnClaimButtonClicked()
        {
            resolve(Result.Claim);
        }

        /// <summary>
        /// Closes the popup, leave the money on the table. SAD!
        /// </summary>
        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        #endregion
    }
}
