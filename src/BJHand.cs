/// <summary>
/// Read-only hand data holding card code strings, a value and a state. GameCards builds a
/// BlackJackCard for each code on first read and caches that array, so later reads return the same
/// objects.
/// </summary>
public class BJHand
{
	public string[] Cards { get { return cards; } }
	public BlackJackCard[] GameCards { get
		{
			if(gameCards == null)
			{
				gameCards = new BlackJackCard[cards.Length];
				for(int i = 0; i < cards.Length; i++)
				{
					gameCards[i] = new BlackJackCard(cards[i]);
				}
			}
			return gameCards;
		}
	}
	public BJHandState State { get { return state; } }
	public int Value { get { return value; } }

	protected BlackJackCard[] gameCards;
	protected string[] cards;
	protected int value;
	protected BJHandState state;
}
