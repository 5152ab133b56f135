/*
 * Configures the jackpot wheel with a disabled flag, a flag for keeping item order and the
 * JackpotWheelItem array. The array stays null until assigned.
 */
namespace SyreRia
{
	public class JackpotSettings
	{
		private bool				disabled;
		private bool				keepWheelItemsOrder;
		private JackpotWheelItem[]	wheel;
		public JackpotSettings() {}


		public JackpotWheelItem[] Wheel 
		{
			get						{ return wheel; }
			set						{ wheel = value; }
		}

		public bool KeepWheelItemsOrder 
		{
			get						{ return keepWheelItemsOrder; }
			set						{ keepWheelItemsOrder = value; }
		}

		public bool Disabled 
		{
			get						{ return disabled; }
			set						{ disabled = value; }
		}
	}
}
