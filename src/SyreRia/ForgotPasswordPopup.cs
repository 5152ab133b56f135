using System.Collections;
using UnityEngine.UI;
namespace SyreRia
{
        /// <summary>
        /// Just displays a popup with an email and submit button
        /// </summary>
        public class ForgotPasswordPopup : AbstractPopup
        {
            #region Constants and Nested Types

            /// <summary> Result handler for the popup's results, along with the entered email </summary>
            public delegate void Handler(Result result, string email);

            /// <summary> All of the possible descriptions of how the user used this thing -- in theory, we could present the user with something based on this result </summary>
            public enum Result { Submit, Close };

            #endregion


            #region Inspector Variables

            /// <summary> Where to put the email attempt </summary>
            public InputField EmailInput;

            /// <summary> Submits the request straight away </summary>
            public Button SubmitButton;

            /// <summary> Displays a little error text in case the email's jacked up somewhere from the keyboard </summary>
            public UnityEngine.GameObject EmailError;

            #endregion


            #region Private Variables
            private Handler handler;
            #endregion


            #region Initialization

            public void Initialize(Handler handler)
            {
                this.handler = handler;
            }

            /// <summary>
            /// A null or invalid email shows the warning and returns false, and the popup stays
            /// open.
            /// </summary>
            protected bool validate()
            {
                string email = EmailInput.text;

                if (email == null || !ValidationHelper.IsEmail(email))
                {
                    // Each failed attempt starts its own coroutine. With failures at 0 s and 2 s,
                    // the error hides at 3 s.
                    StartCoroutine(showWarning());
                    
                    return false;
                }

                return true;
            }
            #endregion


            #region Protected methods

            /// <summary>
            /// Executes the passed-in handler (which will be in charge of actually doing whatever we represent as a popup) and fades the popup out, for EXTREME CLUTCH SATISFACTION
            /// </summary>
            protected void resolve(Result result, string email = null)
            {
                if (this.handler != null)
                {
                    this.handler.Invoke(result, email);
                }

                Hide();
            }

            #endregion


            #region less protected protected methods

            /// <summary> Displays the email error for 3s </summary>
            protected IEnumerator showWarning()
            {
                this.EmailError.SetActive(true);

                // WaitForSeconds uses scaled time, so with timeScale at 0 the error stays shown.
                yield return new UnityEngine.WaitForSeconds(3f);

                this.EmailError.SetActive(false);
            }

            #endregion


            #region Button methods

            public void OnUpdateButtonClicked()
            {
                if (validate())
                {
                    // This is reached only after validation passes. The email is read from the
                    // input again.
                    resolve(Result.Submit, this.EmailInput.text);
                }
            }

            public void OnCloseButtonClicked()
            {
                // Close always passes a null email.
                resolve(Result.Close);
            }
            #endregion
        }
}
