namespace SyreRia
{
	public enum InGameNotificationType
	{
	}
}
