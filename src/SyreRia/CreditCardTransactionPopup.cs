namespace SyreRia
{
    /// <summary>
    /// A popup that appears while a credit card transaction is being processed. Has parameters for many different states that alter the UI to show different states of awaiting user feedback
    /// </summary>
    public class CreditCardTransactionPopup : AbstractPopup
    {
        #region Constants and Nested Types

        /// <summary> Popup creation input parameter </summary>
        public delegate void Handler();

        /// <summary> Each of the possible transaction states </summary>
        public enum State { Pending, Swipe, Error, None };

        #endregion


        #region Inspector Variables

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject pending;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject swipeSuggestion;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject error;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text errorText;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image loaderImage;

        #endregion


        #region Private Variables

        private Handler handler;
        private State state;

        #endregion


        #region Unity Events

        /// <summary>
        /// The loader spins only in the Pending state. In other states it stays at its last angle.
        /// </summary>
        private void Update()
        {
            if (state != State.Pending)
            {
                return;
            }

            // The angle grows 400 degrees per second of scaled game time. At Time.time 2.5 it is
            // set to 1000, which displays as 280.
            loaderImage.transform.eulerAngles = UnityEngine.Vector3.forward * UnityEngine.Time.time * 400F; // Will spin the icon constantly
        }

        #endregion


        #region Public Overrides

        /// <summary>
        /// False means this popup is shown without a backdrop.
        /// </summary>
        public override bool RequiresBackDrop
        {
            get
            {
                return false;
            }
        }

        #endregion


        #region Initialization and Settings Values

        /// <summary>
        /// Each call overwrites the state and the handler, so re-initializing without a handler
        /// clears the earlier one.
        /// </summary>
        public void Initialize(State state, string errorMessage = null, Handler handler = null)
        {
            this.state = state;
            this.handler = handler;

            setState(state);

            // Error text is written only in the Error state. Other states keep whatever text was
            // there before.
            if (state == State.Error)
            {
                errorText.text = errorMessage; // And just the error message in this case
            }
        }

        /// <summary>
        /// Enables the object that matches the given state and hides the others
        /// </summary>
        private void setState(State state)
        {
            // Every case sets all three objects, so the result never depends on the previous
            // state. A value outside the enum changes nothing.
            switch (state)
            {
                case State.Swipe:
                    swipeSuggestion.SetActive(true);
                    pending.SetActive(false);
                    error.SetActive(false);
                    break;
                case State.Pending:
                    pending.SetActive(true);
                    swipeSuggestion.SetActive(false);
                    error.SetActive(false);
                    break;
                case State.Error:
                    error.SetActive(true);
                    swipeSuggestion.SetActive(false);
                    pending.SetActive(false);
                    break;
                case State.None:
                    error.SetActive(false);
                    swipeSuggestion.SetActive(false);
                    pending.SetActive(false);
                    break;
            }
        }

        #endregion


        #region User Interface Actions

        public void OnCloseButtonClicked()
        {
            resolve();
        }

        /// <summary>
        /// Executes the passed-in handler and fades the popup out, for EXTREME CLUTCH SATISFACTION
        /// </summary>
        protected void resolve()
        {
            if (this.handler != null)
            {
                this.handler.Invoke();
            }

            Hide();
        }

        #endregion
    }
}
