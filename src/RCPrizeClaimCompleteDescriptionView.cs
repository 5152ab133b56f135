/*
 * Shows a title, a claim code and a shortened email, and forwards its two button clicks to the
 * callbacks given to SetView. A null callback makes its click do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RCPrizeClaimCompleteDescriptionView : MonoBehaviour {
	[SerializeField] private Text claimCodeText;
	[SerializeField] private Text emailText;
	[SerializeField] private Text titleText;
	[SerializeField] private Button checkStatusButton;
	[SerializeField] private Button contactUsButton;

	private Action prizeClaim;
	private Action contactUs;

	public void SetView (string title, string claimCode, string email, Action prizeClaim, Action contactUs) {
		titleText.text = title;
		claimCodeText.text = claimCode;
		emailText.text = processEmail (email);
		this.prizeClaim = prizeClaim;
		this.contactUs = contactUs;
	}

	private string processEmail (string email) {
		if (email.Length > 24) {
			var components = email.Split ('@');
			var firstPart = components[0];
			var secondPart = components [1];
			if (secondPart.Length < 20) {
				firstPart = firstPart.Substring (0, 20 - secondPart.Length) + "...";
				email = firstPart+"@"+secondPart;

			} else {
				email = email.Substring (0, 20) + "...";
			}
		}
		return email;
	}

	public void onCheckStatusButtonClicked () {
		if (prizeClaim != null) {
			prizeClaim.Invoke ();
		}
	}

	public void onContactUsButtonClicked () {
		if (contactUs != null) {
			contactUs.Invoke ();
		}
	}

	private void Start () {
		checkStatusButton.onClick.AddListener (onCheckStatusButtonClicked);
		contactUsButton.onClick.AddListener (onContactUsButtonClicked);
	}
}
