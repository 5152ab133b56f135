/*
 * Shows a reward's detail popup with claim and close buttons, and reports which one was pressed to
 * a handler supplied by the caller before it hides itself. Initialize must run first. It fills the
 * shared detail view through the base class, stores the reward and handler, and adjusts the title,
 * the background height and the availability text according to the category and
 * GALROREL.I.IsStore.
 */
using SyreRia;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class RCRewardClaimPopup : RCRewardDetailPopup {
	public enum Result {
		Close,
		Claim
	}
	
	public delegate void Handler(RCRewardClaimPopup popup, Result result);
#pragma warning disable 0649
	[SerializeField]
	private Button claimButton;
	[SerializeField]
	private Button closeButton;
	[SerializeField]
	private GameObject title;

	[SerializeField]
	private Image background;
	[SerializeField]
	private Text availableText;
#pragma warning restore 0649
	
	private Reward reward;
	private Handler handler;
	
	public void Initialize(Reward reward, Handler handler = null)
	{
		base.Initialize(reward);
		this.reward = reward;
		this.handler = handler;

		if (!reward.Category.Contains("Food & Beverage")) {
			title.gameObject.SetActive(false);
		}

		// Outside the store, for categories without Food & Beverage, the background grows by 29
		// units and keeps its width, so a height of 400 becomes 429.
		if (!reward.Category.Contains("Food & Beverage") && !GALROREL.I.IsStore) {
			float width = background.rectTransform.rect.width;
			float height = background.rectTransform.rect.height + 29;
			background.rectTransform.sizeDelta = new Vector2(width, height);
		}

		if (GALROREL.I.IsStore && availableText != null)
		{
			availableText.text = "Available until: " + reward.EndsAt.ToString("M/d/yy h:mmtt", CultureInfo.InvariantCulture).ToLower() + " ET";
		}
		
	}

	private void OnClaimButtonClicked()
	{
		setResult(Result.Claim);		
	}

	private void OnCloseButtonClicked()
	{
		setResult(Result.Close);
	}
	
	private void setResult(Result result)
	{
		// The handler runs before Hide, so it can still read the popup; with no handler the popup
		// only hides.
		if (handler != null) {
			handler(this, result);
		}
		Hide();
	}
	
	private void Start()
	{
        claimButton.onClick.AddListener(OnClaimButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
	}
}
