using UnityEngine.UI;

namespace SyreRia
{
    /// <summary>
    /// Just displays some error text, really -- stuff the user won't care about what happened in code version X, etc. If more error types are supported they could just be presented with a different popup that uses the base class
    /// </summary>
    public class ErrorPopup : AbstractPopup
    {
        #region Constants and Nested Types

        /// <summary> Result handler for popup results </summary>
        public delegate void Handler(Result result);

        /// <summary> Results that this popup can produce </summary>
        public enum Result { Ok, Close };
        #endregion


        #region Inspector

        /// <summary> Generated text that describes the error the user is currently encountering </summary>
        public Text ErrorText;

        /// <summary> Text shown on the Ok button </summary>
        public Text ButtonText;
        #endregion


        #region Private Variables

        private Handler handler;
        #endregion


        #region Overrides

        protected override void Awake()
        {
            base.Awake();
        }
        #endregion


        #region Methods
        public void Initialize(string message, string okMessage, Handler handler)
        {
            this.handler = handler;
            
            this.ErrorText.text = message;
            
            this.ButtonText.text = okMessage;
        }

        /// <summary>
        /// Executes the passed-in handler (which will be in charge of actually doing whatever we represent as a popup -- likely a binary confirmation) and fades the popup out, for EXTREME CLUTCH SATISFACTION
        /// </summary>
        protected void resolve(Result result)
        {
            if (this.handler != null)
            {
                this.handler.Invoke(result);
            }

            Hide();
        }
        #endregion


        #region Unity UI Events

        public void OnOKButtonClicked()
        {
            resolve(Result.Ok);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }
        #endregion
    }
}
