/*
 * Holds one player's values for a game: game number, tokens, points, nickname, emoticon and a long
 * ID. Each is a plain get/set pair over a private field, with the ints and the ID defaulting to 0
 * and the strings to null.
 */
namespace SyreRia
{
	public class UserPremiumPassGameInfo
	{
		private int game;
		private int tokens;
		private int points;
		private string nickname;
		private string emoticon;
		private long id;

		public UserPremiumPassGameInfo() {}


		public string Emoticon 
		{
			get						{ return emoticon; }
			set						{ emoticon = value; }
		}

		public int Game 
		{
			get						{ return game; }
			set						{ game = value; }
		}

		public string Nickname 
		{
			get						{ return nickname; }
			set						{ nickname = value; }
		}

		public int Points 
		{
			get						{ return points; }
			set						{ points = value;}
		}

		public int Tokens 
		{
			get						{ return tokens; }
			set						{ tokens = value;}
		}

		public long ID
		{
			get						{ return id; }
			set						{ id = value;}
		}
	}
}
