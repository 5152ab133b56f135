namespace SyreRia
{
    public class FoodOrderOption
    {
        private int menuItemId;
        private string menuItemName;
        private float menuItemPrice;
        private int quantity;

        public FoodOrderOption()
        {
        }

        public int MenuItemId
        {
            get { return menuItemId; }
            set { menuItemId = value; }
        }

        public string MenuItemName
        {
            get { return menuItemName; }
            set { menuItemName = value; }
        }

        public float MenuItemPrice
        {
            get { return menuItemPrice; }
            set { menuItemPrice = value; }
        }

        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
    }
}
