/*
 * Generic one-field prompt whose title and OK label are set by Initialize. OK with text reports
 * Okay with that text, OK on an empty field shows a hint and stays open, and Close reports Close
 * with null. Both results reach the handler before the popup hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class SingleInputPopup : AbstractPopup
    {
        public enum Result { Close, Okay };

        public delegate void Handler(Result result, string inputText);

        public InputField InputField;
        public Text TitleText;
        public Text okButtonText;
        public GameObject emptyFieldObject;

        private Handler handler;

        public void Initialize(string title, Handler handler, string okButton = "OK")
        {
            this.handler = handler;
            this.TitleText.text = title;
            this.okButtonText.text = okButton;
        }

        public void OnOkayButtonClicked()
        {
            if (string.IsNullOrEmpty(InputField.text))
            {
                // Nothing in this class hides the hint again, even after text is typed.
                emptyFieldObject.SetActive(true);
                return;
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
