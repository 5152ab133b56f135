namespace SyreRia
{
	public enum IapProductType
	{
		CREDIT,
		BONUS_CREDIT
	}
}
