namespace SyreRia
{
	public enum NotificationPrizeType
	{
	}
}
