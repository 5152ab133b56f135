namespace SyreRia
{
	public enum JackpotWheelItemType
	{
	}
}
