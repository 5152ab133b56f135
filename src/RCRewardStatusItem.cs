/*
 * Fills one row of a reward order history list with the reward name, the order id, a date, a
 * status label and the reward's normal image. Initialize does all of this in one call, and the
 * image arrives later through the asset loader's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SyreRia;

public class RCRewardStatusItem : MonoBehaviour {

#pragma warning disable 0649
	[SerializeField]
	private Text nameText;
	
	[SerializeField]
	private Text claimIdText;

	[SerializeField]
	private Text statusText;

	[SerializeField]
	private Text dateText;

    [SerializeField]
    private Text couponCodeText;
	
	[SerializeField]
	private Image itemImage;

    [SerializeField]
    private GameObject couponCode;
#pragma warning restore 0649

	private static Dictionary<string, int> adt = new Dictionary<string, int>();

    public void Initialize(RewardOrder order)
    {
		nameText.text = order.Reward.Name;
		claimIdText.text = order.Id;
		dateText.text = new DateTime(DateTime.Now.Ticks - (order.CreatedAt * 10000)).ToString();
		
        // A prize drawing always reads Entries Submitted whatever its payment status; for other
        // orders, a status outside the four listed values leaves the label's previous text in
        // place.
        if (order.Reward.PrizeDrawing) 
        {
            statusText.text = "Entries Submitted";
        }
        else
        {
            switch (order.PaymentStatus)
            {
                case "PENDING": statusText.text = "Pending Verification"; break;
                case "PAID": statusText.text = "Claimed"; break;
                case "REJECTED": statusText.text = "Rejected"; break;
                case "REFUNDED": statusText.text = "Refunded"; break;
            }
        }

        couponCode.SetActive(false);
		
        loadImage(order.Reward.Creatives.Normal);
    }

    private void loadImage(string url)
    {
        GALROREL.I.Assets.LoadSprite(url, delegate (Sprite sprite) {
			// The callback skips the update if the image has been destroyed or the load returned
			// no sprite.
			if (itemImage != null && sprite != null) {
				itemImage.sprite = sprite;
			}
		}, false, true);
	}
}
