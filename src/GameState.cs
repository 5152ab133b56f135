public enum GameState
{
	Regular,
	Betting
}
