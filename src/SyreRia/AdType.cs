namespace SyreRia
{
	public enum AdType
	{
		WATCH_EARN,
		IDLE,
		INTERSTITIAL,
		PRE_GAME,
		IN_GAME
	}
}
