namespace SyreRia
{
	public enum LeaderboardType
	{
		GLOBAL,
		TERMINAL,
		VENUE
	}
}
