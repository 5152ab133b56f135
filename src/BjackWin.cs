/// <summary>
/// Mutable pair of float totals for reward points and tokens won.
/// </summary>
public class BjackWin
{
	public float RewardPoints {	get	{ return rewardPoints; }	set	{ rewardPoints = value; } }
	public float Tokens { get { return tokens; } set { tokens = value; } }

	private float rewardPoints;
	private float tokens;
}
