namespace SyreRia
{
	/// <summary>
	/// The options of a modifier group.
	/// </summary>
	public class FoodModifierMenuItems
	{
		private Food[] menuItems;

		public FoodModifierMenuItems()
		{
		}

		public Food[] MenuItems
		{
			get
			{
				return menuItems;
			}

			set
			{
				menuItems = value;
			}
		}
	}
}
