/*
 * One wheel slot: a JackpotWheelItemType and a double amount, both plain get/set values.
 */
using System;

namespace SyreRia
{
	public class JackpotWheelItem
	{
		private JackpotWheelItemType type;
		private double amount;
		public JackpotWheelItem() {}


		public double Amount
		{
			get					{ return amount; }
			set					{ amount = value; }
		}

		public JackpotWheelItemType Type
		{
			get					{ return type; }
			set					{ type = value; }
		}
	}
}
