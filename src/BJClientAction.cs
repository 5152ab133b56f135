/// <summary>
/// Read-only carrier for a client action: its type and the seat and hand indices it targets.
/// </summary>
public class BJClientAction
{
	public BJClientActionType Type { get { return type; } }
	public int SeatIndex { get { return seatIndex; } }
	public int HandIndex { get { return handIndex; } }

	private BJClientActionType type;
	private int seatIndex;
	private int handIndex;
}
