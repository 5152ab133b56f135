/*
 * Asks the player for a postal code. It hands the code to the handler with Okay, or reports Close
 * with a null code, and in either case the popup then hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class PostalCodeInputPopup : AbstractPopup
    {
        public InputField InputField;
        public GameObject emptyFieldObject;
        
        private Handler handler;

        public delegate void Handler(Result result, string postalCode);
        
        public enum Result
        {
            Close,
            Okay
        }

        public void Initialize(Handler handler)
        {
            this.handler = handler;
        }

        /// <summary>
        /// An empty field shows emptyFieldObject and keeps the popup open. Any non-empty text,
        /// including whitespace only, is passed on unchanged.
        /// </summary>
        public void OnOkayButtonClicked()
        {
            if (string.IsNullOrEmpty(InputField.text))
            {
                emptyFieldObject.SetActive(true);
            }
            else
            {
                resolve(Result.Okay, InputField.text);
            }
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close, null);
        }

        protected void resolve(Result result, string postalCode = null)
        {
            if (handler != null)
            {
                handler(result, postalCode);
            }

            Hide();
        }
    }
}
