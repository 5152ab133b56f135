namespace SyreRia
{
	public enum BalanceUpdateVisual
	{
		Hidden,
		Show,
		ShowAnimated
	}
}
