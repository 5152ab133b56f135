/// <summary>
/// Holds a user's progress in one game: game number, jackpot progress and interstitials progress,
/// all ints that default to 0.
/// </summary>
public class UserGameInfo
{
	private	int	jackpotProgress;
	private int interstitialsProgress;
	private int game;
	public UserGameInfo() {}
	
	public int Game
	{
		get {return game;}
		set { game  = value;}
	}

	public int JackpotProgress
	{
		get {return jackpotProgress;}
		set { jackpotProgress  = value;}
	}

	public int InterstitialsProgress
	{
		get {return interstitialsProgress;}
		set { interstitialsProgress  = value;}
	}
}
