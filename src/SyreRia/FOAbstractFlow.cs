/*
 * Base type for food-order flows, holding the panel each flow drives.
 */
namespace SyreRia
{
	public abstract class FOAbstractFlow
	{
		protected FoodOrderPanel panel;

		public abstract void Start ();

		public FOAbstractFlow (FoodOrderPanel panel)
		{
			this.panel = panel;
		}
	}
}
