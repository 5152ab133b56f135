namespace SyreRia
{
	public enum AppHomes
	{
		HOME,
		INTERNET,
		FLIGHT,
		ASSISTANCE,
		FOOD,
		DRINK,
		PAY
	}
}
