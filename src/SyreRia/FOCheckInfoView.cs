/*
 * Shows the subtotal, tax, gratuity and total for an order plus any open tab, and passes button
 * presses and gratuity changes to the handler. Initialize stores the tab amounts and picks which
 * button shows. SetCheckInfo and SetTipPercent store values and refresh the text. Start wires the
 * listeners, and the gratuity percent is the scroll snap's selected index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {

	public class FOCheckInfoView : MonoBehaviour {

		public enum Result {
			PlaceOrder,
			GratuityChange,
			CloseTab
		}

		public delegate void Handler(Result result, float totalGratuity, float tabGratuity);

		[SerializeField]
		private Text subtotalText;
		[SerializeField]
		private Text taxText;
		[SerializeField]
		private Text gratuityText;
		[SerializeField]
		private Text totalText;
		[SerializeField]
		private Toggle carryOutToggle;
		[SerializeField]
		private VerticalScrollSnap gratuity;
		[SerializeField]
		private Button placeOrderButton;
		[SerializeField]
		private Button closeYourTabButton;

		private Handler handler;

		private float subTotal;
		private float tabTotal;
		private float orderTotal;
		private float tax;
		private bool carryOut;
		private float openTabSubTotal;
		private float openTabTax;
		private float openTabGratuity;

		/// <summary>
		/// Percent of tab plus order: index 15 with tabTotal 40 and orderTotal 20 gives 0.15 × 60 =
		/// 9.
		/// </summary>
		public float TotalGratuity {
			get {
				return gratuity.SelectedIndex / 100f * (tabTotal + orderTotal);
			}
		}

		/// <summary>
		/// Tab share only: index 15 with tabTotal 40 gives 6.
		/// </summary>
		public float TabGratuity {
			get {
				return gratuity.SelectedIndex / 100f * tabTotal;
			}
		}

		public float Total {
			get {
				return total();
			}
		}

		public bool CarryOut {
			get {
				return carryOut;
			}
		}

		/// <summary>
		/// Only one of the two buttons is visible, Place Order without a tab and Close Tab with
		/// one. Without a tab the open-tab amounts keep their current values, which start at 0.
		/// </summary>
		public void Initialize(OpenTabInfo openTabInfo, bool canCloseTab, Handler handler) {
			this.handler = handler;

			placeOrderButton.gameObject.SetActive(openTabInfo == null);
			closeYourTabButton.gameObject.SetActive(openTabInfo != null);

			if(openTabInfo != null) {
				openTabSubTotal = openTabInfo.SubTotal;
				openTabTax = openTabInfo.Tax;
				openTabGratuity = openTabInfo.TipAmount;
			}

			SetCloseButtonEnabled(canCloseTab);
		}

		public void SetCloseButtonEnabled(bool value) {
			closeYourTabButton.interactable = value;
			closeYourTabButton.GetComponentInChildren<Text>().color = value ? Color.white : Color.gray;
		}

		public void SetCheckInfo(float subTotal, float tax, float tabTotal, float orderTotal) {
			this.subTotal = subTotal;
			this.tax = tax;
			this.tabTotal = tabTotal;
			this.orderTotal = orderTotal;

			showCost();
		}

		public void SetTipPercent(int percent) {
			gratuity.SelectedIndex = percent;

			showCost();
		}

		public void SetError() {

		}

		/// <summary>
		/// Adds the open tab's subtotal and tax. Gratuity is based on tabTotal plus orderTotal, not
		/// on the subtotals: 10 + 5 + 1 + 0.5 + 9 = 25.5.
		/// </summary>
		private float total() {
			return subTotal + openTabSubTotal + tax + openTabTax + TotalGratuity;
		}

		private void showCost() {
			subtotalText.text = TextUtils.FormatUSCurrency(subTotal + openTabSubTotal);
			taxText.text = TextUtils.FormatUSCurrency(tax + openTabTax);
			gratuityText.text = TextUtils.FormatUSCurrency(TotalGratuity);
			totalText.text = TextUtils.FormatUSCurrency(total());
		}

		/// <summary>
		/// PlaceOrder and CloseTab use the defaults, so they report zero gratuities.
		/// </summary>
		private void setResult(Result result, float totalGratuity=0, float tabGratuity=0) {
			if(handler != null) {
				handler(result, totalGratuity, tabGratuity);
			}
		}

		private void onCarryOutToggleChanged(bool value) {
			carryOut = value;
		}

		/// <summary>
		/// The index argument is ignored; the gratuity properties read SelectedIndex directly.
		/// </summary>
		private void onGratuityValueChanged(int index) {
			showCost();
			setResult(Result.GratuityChange, TotalGratuity, TabGratuity);
		}

		private void onPlaceOrderButtonClicked() {
			setResult(Result.PlaceOrder);
		}

		private void onCloseYourTabButtonClicked() {
			setResult(Result.CloseTab);
		}

		private void Start () {
			placeOrderButton.onClick.AddListener(onPlaceOrderButtonClicked);
			closeYourTabButton.onClick.AddListener(onCloseYourTabButtonClicked);
			carryOutToggle.onValueChanged.AddListener(onCarryOutToggleChanged);
			gratuity.ValueChangeEvent += onGratuityValueChanged;
		}
	}
}
