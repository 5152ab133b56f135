/*
 * Asks for an email address and passes it with Result.Okay to the handler once it is non-empty and
 * passes ValidationHelper.IsEmail. This class has no cancel path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class TabEmailInputPopup : AbstractPopup
    {
        public enum Result { Okay };

        public delegate void Handler(Result result, string email);

        public InputField InputField;
        public GameObject emptyFieldObject;

        private Handler handler;

        public void Initialize(Handler handler)
        {
            this.handler = handler;
        }

        public void OnOkayButtonClicked()
        {
            if (string.IsNullOrEmpty(InputField.text) || !ValidationHelper.IsEmail(InputField.text))
            {
                // One hint object covers both empty and malformed input, and it stays visible once
                // shown.
                emptyFieldObject.SetActive(true);
                return;
            }
            else
            {
                resolve(Result.Okay, InputField.text);
            }
        }

        protected void resolve(Result result, string inputText = null)
        {
            if (handler != null)
            {
                handler(result, inputText);
            }
            Hide();
        }
    }
}
