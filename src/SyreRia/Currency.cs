namespace SyreRia
{
	public enum Currency
	{
		NONE,
		TOKENS,
		CREDITS,
		REWARD_POINTS
	}
}
