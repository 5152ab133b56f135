/*
 * Adds up the cost of a list of food orders one order at a time and passes the sum to the handler
 * once the last order is done. An order whose food has a null ImageUrl is first fetched through
 * the food service, and it counts only if that fetch succeeds and is not marked non-tippable. Any
 * other order always counts.
 */
namespace SyreRia {
	public class TippableTotalLoader {
		public delegate void Handler(float result);

		private FoodOrder[] orders;
		private float total = 0f;

		private int currentIndex = 0;

		private Handler handler;

		public TippableTotalLoader(FoodOrder[] orders, Handler handler){
			this.orders = orders;
			this.handler = handler;
		}

		public void Start(){
			if (orders.Length > 0) {
				loadItem();
			} else {
				setResult(0);
			}
		}

		/// <summary>
		/// Each order step ends by calling next, whether it ran synchronously or inside the fetch
		/// callback, so the orders are handled strictly one after another.
		/// </summary>
		private void next(){
			currentIndex++;

			if (currentIndex < orders.Length) {
				loadItem ();
			} else {
				setResult (total);
			}
		}

		private void loadItem(){
			if (orders [currentIndex].Food.ImageUrl == null) {
				GALROREL.I.Foods.LoadFoodItem (orders [currentIndex].Food.MenuId.ToString (), (FoodItemResponse response) => {
					if (response.Success && !response.NonTippable) {
						float optionsTotal = 0f;

						foreach (FoodOrderOption option in orders [currentIndex].Options) {
							optionsTotal += option.MenuItemPrice * option.Quantity;
						}

						// Example: price 10, options 2×1.5 and 1×2 give 5, and a count of 2 gives
						// (10+5)×2 = 30.
						total += (orders [currentIndex].Food.Price + optionsTotal) * orders [currentIndex].Count;
					}

					next ();
				});
			} else {
				float optionsTotal = 0f;
				
				foreach (FoodOrderOption option in orders [currentIndex].Options) {
					optionsTotal += option.MenuItemPrice * option.Quantity;
				}
				
				total += (orders [currentIndex].Food.Price + optionsTotal) * orders [currentIndex].Count;

				next ();
			}
		}

		private void setResult (float result)
		{
			if (handler != null) {
				handler (result);
			}
		}
	}
}
