/*
 * Runs registration from the register popup and reports every cancel and success to the handler at
 * once.
 */
namespace SyreRia
{
    public class NavBarRegisterFlow : AuthFlow
    {
        public NavBarRegisterFlow(Handler handler) : base(handler)
        {
        }

        public override void Start(bool restore)
        {
            showRegisterPopup();
        }

        protected override void flowCancelled()
        {
            base.flowCancelled();
            resolve();
        }

        protected override void flowFailed(BaseResponse response)
        {
            base.flowFailed(response);

            // A failure shows the server error and reopens the register form instead of resolving.
            GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate (ErrorPopup.Result result) {
                showRegisterPopup();
            });
        }

        protected override void flowSuccess(BaseResponse response)
        {
            base.flowSuccess(response);
            resolve();
        }
    }
}
