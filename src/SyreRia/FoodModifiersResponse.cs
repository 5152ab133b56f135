/*
 * Modifier groups for one menu item, read from the JSON "groups" array into Modifiers.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class FoodModifiersResponse:BaseFloResponse
	{
		private int id;

		private int menuItemId;
		[JsonProperty("groups")]
		private FoodModifier[] modifiers;

		public FoodModifiersResponse () : base()
		{
		}

		public FoodModifier[] Modifiers
		{
			get
			{
				return modifiers;
			}

			set
			{
				modifiers = value;
			}
		}

		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		public int MenuItemId
		{
			get
			{
				return menuItemId;
			}

			set
			{
				menuItemId = value;
			}
		}

		public override bool Success
		{
			get
			{
				// Both ids must be non-zero, so Id 5 with MenuItemId 0 fails. The Modifiers array
				// is not checked.
				return Id != 0 && MenuItemId != 0;
			}
		}
	}
}
