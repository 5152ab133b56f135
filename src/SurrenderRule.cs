public enum SurrenderRule
{
	NONE
}
