public enum BJHandOverState
{
	WIN,
	LOSE,
	PUSH
}
