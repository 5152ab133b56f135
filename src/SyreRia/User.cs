/*
 * Models a player account: contact details, balances (tokens, credits, reward points), an
 * authorization status string and bonus-code state, plus the small UserBonusCode holder. Balances
 * change either through their setters or in one step through UpdateUser, which copies the three
 * balances from a UserUpdateInfo. IsGuest is computed from AuthorizationStatus on each read rather
 * than stored, so it always reflects the current status string.
 */
namespace SyreRia
{
	/// <summary>
    /// This class represents a GALROREL user in the game
    /// </summary>

	public class User : BaseEntity
	{
		private	string				authorizationStatus;
		private string				email;
		private string				address;
		private	string				secondaryAddress;
		private string				fullName;
		private string				city;
		private	string				state;
		private string				country;
		private	string				phoneNumber;
		private string				postalCode;
		private	int					tokens;
		private int					credits;
		private	float				rewardPoints;
		/// <summary>
		/// Stored as a raw long; this class does no conversion to DateTime.
		/// </summary>
		private long				dailyBonusAwardedAt;

		private	bool				canRedeemBonusCode;
		private UserBonusCode		bonusCode;

		public User() {}
		/// <summary>
		/// Overwrites rather than adds: after the call, tokens, rewardPoints and credits equal the
		/// update's values, so tokens of 50 with an update of 70 become 70, not 120. The update's
		/// int RewardPoints widens to this class's float field. JackpotAmount is not copied, and
		/// the contact fields are untouched. A null updateInfo throws NullReferenceException before
		/// any field changes.
		/// </summary>
		public void UpdateUser(UserUpdateInfo updateInfo)
		{
			tokens = updateInfo.Tokens;
			rewardPoints = updateInfo.RewardPoints;
			credits = updateInfo.Credits;
		}


		/// <summary>
		/// users emails
		/// </summary>
		public string Email 
		{
			get 					{ return email; }
			set 					{ email = value; }
		}

		/// <summary>
		/// users address
		/// </summary>
		public string Address 
		{
			get 					{ return address; }
			set 					{ address = value; }
		}

		/// <summary>
		/// users city
		/// </summary>
		public string City 
		{
			get 					{ return city; }
			set 					{ city = value; }
		}
		/// <summary>
		/// users country
		/// </summary>
		public string Country 
		{
			get 					{ return country; }
			set 					{ country = value; }
		}

		/// <summary>
		/// users Full Name
		/// </summary>
		public string FullName 
		{
			get 					{ return fullName; }
			set 					{ fullName = value; }
		}

		/// <summary>
		/// users phoneNumber
		/// </summary>
		public string PhoneNumber 
		{
			get 					{ return phoneNumber; }
			set 					{ phoneNumber = value; }
		}


		/// <summary>
		/// users postal code
		/// </summary>
		public string PostalCode 
		{
			get 					{ return postalCode; }
			set 					{ postalCode = value; }
		}

		/// <summary>
		/// users SecondaryAddress
		/// </summary>
		public string SecondaryAddress 
		{
			get 					{ return secondaryAddress; }
			set 					{ secondaryAddress = value; }
		}

		/// <summary>
		/// users State
		/// </summary>
		public string State 
		{
			get 					{ return state; }
			set 					{ state = value; }
		}

		/// <summary>
		/// users Credits
		/// </summary>
		public int Credits 
		{
			get						{ return credits; }
			set						{ credits = value;}
		}

		/// <summary>
		/// users Tokens
		/// </summary>
		public int Tokens 
		{
			get						{ return tokens; }
			set						{ tokens = value;}
		}

		public float RewardPoints 
		{
			get						{ return rewardPoints; }
			set						{ rewardPoints = value;}

		}

		public string AuthorizationStatus 
		{
			get						{ return authorizationStatus; }
			set						{ authorizationStatus = value; }
		}

		public long DailyBonusAwardedAt 
		{
			get						{ return dailyBonusAwardedAt; }
			set						{ dailyBonusAwardedAt = value; }
		}

		public UserBonusCode BonusCode 
		{
			get						{ return bonusCode; }
			set						{ bonusCode = value; }
		}

		public bool IsGuest 
		{
			// Uses an ordinal, case-sensitive comparison: "GUEST" gives true, while "guest" or a
			// null status gives false.
			get 					{ return AuthorizationStatus == "GUEST"; } 
		}

		public bool CanRedeemBonusCode 
		{
			get						{ return canRedeemBonusCode; }
			set						{ canRedeemBonusCode = value; }
		}
	}

	public class UserBonusCode 
	{
		private string code;
		public UserBonusCode () {}

		public string Code 
		{
			get						{ return code; }
			set						{ code = value; }
		}
	}
}
