/*
 * Shows the prizes popup and maps the player's choice to an optional handler: Play gives Success
 * and Close gives Cancel.
 */
namespace SyreRia {
public class WonPrizesFlow : AbstractFlow  {

	public enum Result {
		Success,
		Cancel,
		Fail
	}

	public delegate void Handler(Result result);

	private WonPrizesFlow.Handler handler;

	public WonPrizesFlow(Handler handler = null) {
		this.handler = handler;
	}

	public override void Start(bool restore) {
		showPopup();
	}

	public override void Terminate() {}
	
	private void showPopup() {
		GALROREL.I.Popups.ShowPrizesPopup((result) => {
			switch (result) {
			case PrizesPopup.Result.Play: resolve(Result.Success); break;
			// Rewards opens the rewards center without resolving, so the handler is not called on
			// that path.
			case PrizesPopup.Result.Rewards: showRewardsCenterPopup(); break;
			case PrizesPopup.Result.Close: resolve(Result.Cancel); break;
			}
		});
	}

	private void showRewardsCenterPopup() {
		GALROREL.I.Popups.ShowRewardsCenterPopup();
	}

	private void resolve(Result result) {
		if (handler != null) {
			handler(result);
		}
	}
}

}
