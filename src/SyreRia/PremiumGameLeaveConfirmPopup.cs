/*
 * Confirms leaving a premium game. The main-menu button reports Ok and the close button reports
 * Close to the optional handler, and the popup then hides.
 */
namespace SyreRia
{
    public class PremiumGameLeaveConfirmPopup : AbstractPopup
    {
        private Handler handler;
        
        public delegate void Handler(Result result);

        public enum Result
        {
            Ok,
            Close
        }

        public void Initialize(Handler handler)
        {
            this.handler = handler;
        }

        public void OnMainMenuButtonClicked()
        {
            resolve(Result.Ok);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }
    }
}
