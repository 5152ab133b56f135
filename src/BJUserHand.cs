/// <summary>
/// Player hand data that extends BJHand with a bet, a double-down flag, a split counter and limit,
/// a nullable outcome state, and the tokens and reward points won, all read-only.
/// </summary>
public class BJUserHand : BJHand
{
	public int Bet { get { return bet; } }
	public bool DoubledDown { get { return doubledDown; } }
	public int MaxSplitCount { get { return maxSplitCount; } }
	public BJHandOverState? OverState { get { return overState; } }
	public int SplitCounter { get { return splitCounter; } }
	public int RewardPointsWon { get { return rewardPointsWon; } }
	public int TokensWon { get { return tokensWon; } }

	private int splitCounter;
	private int maxSplitCount;
	private int bet;
	private bool doubledDown;
	private BJHandOverState? overState;
	private int tokensWon;
	private int rewardPointsWon;
}
