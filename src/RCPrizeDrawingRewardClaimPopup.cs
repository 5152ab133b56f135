/*
 * Lets the user enter a prize drawing. The entry count stays within 1 to 100 through the up and
 * down buttons. The texts show the count and the count times the reward value. Enter, Official
 * Rules and Close each report a Result to the handler and hide the popup. In store builds, the end
 * date is also shown.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;
using System.Globalization;

public class RCPrizeDrawingRewardClaimPopup : RCRewardDetailPopup {
	public enum Result {
		Close,
		Enter,
		Terms
	}
	public delegate void Handler (RCPrizeDrawingRewardClaimPopup popup, Result result);

	[SerializeField] private Text entryCountText;
	[SerializeField] private Text entryPriseText;
	[SerializeField] private Text endsDateText;
	[SerializeField] private Button enterButton;
	[SerializeField] private Button closeButton;
	[SerializeField] private Button entryDownButton;
	[SerializeField] private Button entryUpButton;
	[SerializeField] private Button officialRulesButton;

	private Reward reward;
	/// <summary>
	/// The count starts at 1, inside the clamp range.
	/// </summary>
	private int entries = 1;
	private Handler handler;

	public int Entries {
		get { 
			return entries;
		}
		set {
			// Every write is clamped, so Entries-- at 1 stays 1 and Entries++ at 100 stays 100.
			entries = Mathf.Clamp (value, 1, 100);
		}
	}

	public void Initialize (Reward reward, Handler handler = null) {
		Initialize (reward, false);
		this.reward = reward;
		this.handler = handler;
		showEntries ();
		if (GALROREL.I.IsStore && endsDateText != null) {
			// Invariant culture keeps the format fixed on any device locale. ToLower turns AM/PM
			// into am/pm before " ET." is added, so the suffix keeps its capitals.
			endsDateText.text = reward.EndsAt.ToString ("M/d/yy h:mmtt", CultureInfo.InvariantCulture).ToLower () + " ET.";
		}
	}

	private void showEntries () {
		entryCountText.text = Entries.ToString ();
		// For example, 3 entries with a reward value of 50 shows "150".
		entryPriseText.text = (Entries * reward.Value).ToString ();
	}

	private bool checkFields () {
		// This passes whenever Entries is at least 1, which the initial value and the clamp keep.
		return Entries > 0;
	}

	private void OnEnterButtonClicked () {
		if (checkFields ()) {
			setResult (Result.Enter);
		}
	}

	private void OnOfficialRulesButton () {
		setResult (Result.Terms);
	}

	private void OnCloseButtonClicked () {
		setResult (Result.Close);
	}

	private void OnEntryDownButton () {
		Entries--;
		showEntries ();
	}

	private void OnEntryUpButton () {
		Entries++;
		showEntries ();
	}

	private void setResult(Result result) {
		if (handler != null) {
			handler(this, result);
		}
		Hide ();
	}

	private void Start () {
		enterButton.onClick.AddListener (OnEnterButtonClicked);
		closeButton.onClick.AddListener (OnCloseButtonClicked);
		entryDownButton.onClick.AddListener (OnEntryDownButton);
		entryUpButton.onClick.AddListener (OnEntryUpButton);
		officialRulesButton.onClick.AddListener (OnOfficialRulesButton);
	}
}
