/*
 * Fills a promotional panel from an AppStoreInfo: a store badge for each platform that has a
 * version, the logo loaded asynchronously by URL, token and reward amounts passed to the earn
 * view, and the game name put into a fixed message. Initialize sets the content and handler, and
 * Start wires the install button to that handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SyreRia;

public class AppStorePromoPanel : MonoBehaviour {

	private const string GameInfoText = "Download {0} from the AppStore or\nGoogle Play store and keep playing on your mobile device!";

	public delegate void Handler();

	private Handler handler;

	[SerializeField]
	private Image appIcon;

	[SerializeField]
	private Image playStoreIcon;

	[SerializeField]
	private Image appStoreIcon;

	[SerializeField]
	private EarnView earnView;

	[SerializeField]
	private Text gameInfoText;

	[SerializeField]
	private Button installAppButton;

	[SerializeField]
	private GameObject currencySeparator;

	public AppStorePromoPanel() {
	}

	public void Initialize(AppStoreInfo appStoreInfo, AppStorePromoPanel.Handler handler) {
		this.handler = handler;
		
		appStoreIcon.gameObject.SetActive(appStoreInfo.IosStoreVersionExists);	
		playStoreIcon.gameObject.SetActive(appStoreInfo.PlayStoreVersionExists);
		
		loadImage(appIcon, appStoreInfo.LogoUrl);

		earnView.SetEarns(appStoreInfo.TokensToEarn, appStoreInfo.RewardsToEarn);

		// If either amount is zero, the separator between the two currencies is hidden; for
		// example, 50 tokens and 0 rewards hides it, and nothing here shows it again.
		if (appStoreInfo.TokensToEarn == 0 || appStoreInfo.RewardsToEarn == 0) {
			currencySeparator.SetActive(false);
		}

		gameInfoText.text = string.Format(GameInfoText, appStoreInfo.GameName);
	}

	protected void loadImage(Image image, string url) {
		if (string.IsNullOrEmpty(url)) {
			return;
		}

		GALROREL.I.Assets.LoadSprite(url, sprite => {
			// `this != null` uses Unity's destroyed-object check, so a sprite that arrives after
			// the panel is gone is dropped; a null sprite leaves the current image in place.
			if (this != null && sprite != null) {				
				image.sprite = sprite;
			}
		});
	}

	private void onInstallButtonClicked() {
		if (handler != null) {
			handler();
		}
	}

	void Start() {
		installAppButton.onClick.AddListener(onInstallButtonClicked);
	}
}
