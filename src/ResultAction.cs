public enum ResultAction
{
	NEXT_HAND,
	END_GAME
}
