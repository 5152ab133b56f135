public enum BJGameState
{
	PLAYER_TURN,
	FINISHED
}
