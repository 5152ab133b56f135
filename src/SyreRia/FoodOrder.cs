namespace SyreRia
{
    /// <summary>
    /// A line of the order: a menu item with its chosen options, and how many.
    /// </summary>
    public class FoodOrder
    {
        private Food food;
        private FoodOrderOption[] options;
        private int count;

        public FoodOrder()
        {
        }

        public FoodOrder(Food food, FoodOrderOption[] options, int count)
        {
            this.food = food;
            this.options = options;
            this.count = count;
        }

        public Food Food
        {
            get { return food; }
            set { food = value; }
        }

        public FoodOrderOption[] Options
        {
            get { return options; }
            set { options = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }
    }
}
