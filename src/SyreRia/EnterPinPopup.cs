using UnityEngine;
using UnityEngine.UI;


namespace SyreRia
{
        public class EnterPinPopup : AbstractPopup
        {
            #region Constants and Nested Types

            /// <summary> Result handler for the Popup's results </summary>
            public delegate void Handler(Result result);

            /// <summary> Helper -- simply what will get shown for the user if they type in the PIN wrong </summary>
            private const string WrongPinText = "Sorry, wrong pin code. Please try\nagain.";

            /// <summary> Results that the popup could produce </summary>
            public enum Result { Success, Fail, NoPin, Cancel };
            /// <summary>
            /// The reason only picks the title text.
            /// </summary>
            public enum Reason { SetTip, AddItem };

            #endregion


            #region Inspector Variables

            /// <summary> The little title at the top of the popup, that the view modifies accordingly to show which way to go with it when presented </summary>
            [SerializeField] private Text title;

            /// <summary> Lets the user go on without entering a PIN </summary>
            [UnityEngine.SerializeField] private Button noPinButton;
            [UnityEngine.SerializeField] private Button cancelButton;

            [UnityEngine.SerializeField] private FONumPadView fONumPadView;

            #endregion


            #region Private Variables

            private Handler handler;
            private int wrongPinCounter;
            private string pin;

            #endregion


            #region Initialization

            /// <summary>
            /// The wrong-entry count restarts at zero on every Initialize.
            /// </summary>
            public void Initialize(string pin, Reason reason, Handler handler)
            {
                this.handler = handler;
                this.pin = pin;
                this.wrongPinCounter = 0;

                setTitle(reason);

                // The numpad calls comparePins with each completed entry.
                this.fONumPadView.Initialize(comparePins);
            }

            private void setTitle(Reason reason)
            {
                // A reason outside the enum leaves the title unchanged.
                switch (reason)
                {
                    case Reason.SetTip:
                        title.text = "Please enter the last 4 digits of\nyour credit card to set tip.";
                        break;
                    case Reason.AddItem:
                        title.text = "Please enter the last 4 digits of\nyour credit card to add to tab.";
                        break;
                }
            }

            #endregion


            #region Private Methods

            /// <summary>
            /// Actually checks the result of what the user typed into the numpad, and lets user know if they typed it in wrong, etc.
            /// </summary>
            private void comparePins(string pin)
            {
                // This is exact string equality. A null stored pin matches only a null entry.
                if (this.pin == pin)
                {
                    setResult(Result.Success); 
                }
                else
                {
                    // The numpad is cleared and the wrong-pin message replaces the reason title
                    // before the attempt is counted.
                    fONumPadView.Clear();

                    title.text = WrongPinText;

                    wrongPinCounter++;

                    // The first three wrong entries only show the message. The fourth resolves
                    // with Fail and hides the popup.
                    if (wrongPinCounter == 4)
                    {
                        setResult(Result.Fail);
                    }
                }
            }
            
            private void onNoPinButtonClicked()
            {
                setResult(Result.NoPin);
            }
            #endregion


            #region Button Event Handlers

            private void onCancelButtonClicked()
            {
                setResult(Result.Cancel);
            }

            #endregion


            #region Utility

            /// <summary>
            /// Executes the passed-in handler (which will be in charge of actually doing whatever we represent as a popup) and fades the popup out, for EXTREME CLUTCH SATISFACTION
            /// </summary>
            private void setResult(Result result)
            {
                // A null handler is allowed, and the popup still hides.
                if (this.handler != null)
                {
                    this.handler.Invoke(result);
                }

                Hide();
            }

            #endregion


            #region Overrides

            /// <summary>
            /// Adds the listeners for the 'no pin' and 'cancel' buttons
            /// </summary>
            private void Start()
            {
                // Listeners are added here, so these handlers can stay private.
                this.noPinButton.onClick.AddListener(this.onNoPinButtonClicked);
                this.cancelButton.onClick.AddListener(this.onCancelButtonClicked);
            }
            #endregion
        }
}
