public enum BJHandState
{
	ACTIVE,
	BUST,
	BLACKJACK,
	TWENTY_ONE
}
