/*
 * Menu id and name. Success needs an Id other than 0 and -1, so Id 12 passes while a missing id,
 * 0, fails.
 */
namespace SyreRia
{
	public class FoodMenuResponse:BaseFloResponse
	{
		private int id;
		private string name;

		public FoodMenuResponse () : base()
		{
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

		public override bool Success
		{
			get
			{				
				return Id != -1 && Id != 0;
			}
		}
	}
}
