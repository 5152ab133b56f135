namespace SyreRia
{
	public class FoodModifier
	{
		private string name;
		private int sortOrder;
		private FoodModifierSelectionType selectionType;
		private int selectionMinimum;
		private int selectionMaximum;
		private FoodModifierMenuItems[] modifiersMenuItems;

		public FoodModifier()
		{
		}

		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		public int SortOrder
		{
			get
			{
				return sortOrder;
			}

			set
			{
				sortOrder = value;
			}
		}

		public FoodModifierSelectionType SelectionType
		{
			get
			{
				return selectionType;
			}

			set
			{
				selectionType = value;
			}
		}

		public int SelectionMinimum
		{
			get
			{
				return selectionMinimum;
			}

			set
			{
				selectionMinimum = value;
			}
		}

		public int SelectionMaximum
		{
			get
			{
				return selectionMaximum;
			}

			set
			{
				selectionMaximum = value;
			}
		}

		public FoodModifierMenuItems[] ModifiersMenuItems
		{
			get
			{
				return modifiersMenuItems;
			}

			set
			{
				modifiersMenuItems = value;
			}
		}
	}
}
