/// <summary>
/// Read-only seat holding the array of user hands played at it.
/// </summary>
public class BJSeat
{
	public BJUserHand[] Hands { get { return hands; } }

	private BJUserHand[] hands;
}
