/// <summary>
/// Read-only snapshot of a game: its overall state, the dealer's hand and an array of seats.
/// </summary>
public class BJGame
{
	public BJHand DealerHand { get { return dealerHand; } }
	public BJSeat[] Seats { get { return seats; } }
	public BJGameState State { get { return state; } }

	private BJGameState state;
	private BJSeat[] seats;
	private BJHand dealerHand;
}
