/*
 * Makes one row of the credit store: Initialize fills the texts and icon from an IapProduct, and
 * the buy button, wired up in Start, passes that product to the handler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class CreditBuyItem : MonoBehaviour
	{
		private const string CREDITS_AMOUNT_FORMAT = "{0} Credits";
		private const string PRICE_TEXT_FORMAT = "${0:F2}";
		private const string FREE_BONUS_TEXT_FORMAT = "Includes {0} FREE bonus credits!";
		
		[SerializeField]
		private Text creditAmountText;
		[SerializeField]
		private Text priceText;
		[SerializeField]
		private Text bonusText;
		[SerializeField]
		private Image productIcon;
		[SerializeField]
		private Image bestValueIcon;
		[SerializeField]
		private Button buyButton;
		
		private Handler handler;
		private IapProduct iapProduct;
		
		public void Initialize(IapProduct iapProduct, Handler handler)
		{
			this.iapProduct = iapProduct;
			this.handler = handler;
			
			creditAmountText.text = string.Format(CREDITS_AMOUNT_FORMAT, iapProduct.Value);
			// Cost is divided by 100 and shown with two decimals, so a Cost of 499 displays as
			// $4.99.
			priceText.text = string.Format(PRICE_TEXT_FORMAT, (iapProduct.Cost / 100f));
			bonusText.text = string.Empty;
			bestValueIcon.enabled = false;

			// The icon sprite is loaded from Resources, with the product's ImageUri used as the
			// resource path.
			productIcon.sprite = Resources.Load<Sprite>(iapProduct.ImageUri);
		}
		
		private void onBuyButtonClicked()
		{
			if(handler != null)
				handler(iapProduct);
		}
		
		private void Start()
		{
			buyButton.onClick.AddListener(onBuyButtonClicked);
		}
		
		public delegate void Handler(IapProduct item);
	}
}
