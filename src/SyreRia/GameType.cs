namespace SyreRia
{
	public enum GameType
	{
	}
}
