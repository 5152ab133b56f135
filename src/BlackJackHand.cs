/**
 * Игровая рука в блекджеке
 */

public class BlackJackHand
{
    /// <summary>
    /// An ace counts as 1 or 11, so switching a single ace to high adds their difference, 10.
    /// </summary>
    const int ACE_MIN_VALUE = 1;
    const int ACE_MAX_VALUE = 11;

    #region Members

    BlackJackCard[] cards;
    int bet;
    int value;
    int lowValue;
    int highValue;

    bool allowDoubleDown;
    bool allowSplit;
    bool doubledDown;
    int splitCounter;
    int maxSplitCount;

    BJHandState state;
    int tokensWon;
    int rewardPointsWon;

    #endregion //Members

    #region C-tors

    /// <summary>
    /// Cards stays null here, so CardsCount, LowValue, HighValue and AceCount throw
    /// NullReferenceException until Cards is set.
    /// </summary>
    public BlackJackHand()
    {

    }

    /// <summary>
    /// Every hand gets value, cards and state; only a BJUserHand gets bet, winnings and split data,
    /// and only one can have AllowDoubleDown or AllowSplit true, since both otherwise keep their
    /// default false.
    /// </summary>
    public BlackJackHand(BJHand hand, GameConfig config)
    {
        value = hand.Value;
        cards = hand.GameCards;
        state = hand.State;

        if (hand is BJUserHand)
        {
            BJUserHand userHand = (BJUserHand)hand;
            splitCounter = userHand.SplitCounter;
            maxSplitCount = userHand.MaxSplitCount;
            bet = userHand.Bet;
            doubledDown = userHand.DoubledDown;
            tokensWon = userHand.TokensWon;
            rewardPointsWon = userHand.RewardPointsWon;

            int ddStartMin = config.DoubleStartMin;
            int ddStartMax = config.DoubleStartMax;
            bool ddAfterSplit = config.DoubleAfterSplit;

            // Doubling needs at most two cards, no prior split unless DoubleAfterSplit, and a
            // value inside the inclusive config range; e.g. range 9–11, value 10, two cards,
            // splitCounter 0 gives true.
            allowDoubleDown = (splitCounter == 0 || ddAfterSplit) && (cards.Length <= 2) && value >= ddStartMin && value <= ddStartMax;

            bool resplitAces = config.ResplitAces;
            // Splitting needs exactly two cards of equal Value and room under MaxSplitCount; a
            // split aces pair needs ResplitAces, e.g. splitCounter 1, max 3, two aces, ResplitAces
            // false gives false.
            allowSplit = splitCounter < MaxSplitCount
                 && CardsCount == 2
                 && cards[0].Value == cards[1].Value
                 && (splitCounter == 0 || resplitAces || !cards[0].IsAce);
        }
    }

    #endregion //C-tor

    #region Public

    #region Methods

    /// <summary>
    /// An index outside 0..CardsCount-1 throws IndexOutOfRangeException.
    /// </summary>
    public BlackJackCard GetCardByIndex(int index)
    {
        return cards[index];
    }

    #endregion //Methods

    #region Data
    
    public BlackJackCard[] Cards
    {
        get { return cards; }
        set { cards = value; }
    }

    public int Bet
    {
        get { return bet; }
        set { bet = value; }
    }

    public int CardsCount
    {
        get { return cards.Length; }
    }

    public int Value
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Counts every ace as 1 and ignores the stored Value; e.g. A, A, 7 gives 7 + 2 = 9.
    /// </summary>
    public int LowValue
    {
        get 
        {
            int result = 0, aceCount = 0;
            foreach (BlackJackCard card in cards)
                if (card.IsAce)
                    aceCount++;
                else
                    result += card.Value;

            return result + aceCount;
        }
    }
    
    /// <summary>
    /// Only one ace is raised to 11, because two at 11 would already make 22; e.g. A, A, 7 gives 7
    /// + 2 + 10 = 19. The result is not capped at 21, so choosing between low and high is left to
    /// the caller.
    /// </summary>
    public int HighValue
    {
        get 
        {
            int result = 0, aceCount = 0;
            foreach (BlackJackCard card in cards)
                if (card.IsAce)
                    aceCount++;
                else
                    result += card.Value;

            if (aceCount > 0)
                return result + aceCount + ACE_MAX_VALUE - ACE_MIN_VALUE;
            else
                return result + aceCount;
        }
    }

    public BJHandState State
    {
        get { return state; }
        set { state = value; }
    }

    public bool AllowDoubleDown
    {
        get { return allowDoubleDown; }
        set { allowDoubleDown = value; }
    }

    public bool DoubledDown
	{
		get { return doubledDown; }
		set { doubledDown = value; }
	}

    public int MaxSplitCount
    {
        get { return maxSplitCount; }
        set { maxSplitCount = value; }
    }

    public int SplitCounter
    {
        get { return splitCounter; }
        set { splitCounter = value; }
    }

    /// <summary>
    /// Set only by the constructor from the config; there is no setter.
    /// </summary>
    public bool AllowSplit
    {
        get { return allowSplit; }
    }

    public int AceCount
    {
        get
        {
            int result = 0;
            foreach (BlackJackCard card in cards)
                if (card.IsAce)
                    result++;

            return result;
        } 
    }

    /// <summary>
    /// Computed fresh from the cards on each read.
    /// </summary>
    public bool HasAce
    {
        get { return AceCount > 0; }
    }

    public int RewardPointsWon
    {
        get { return rewardPointsWon; }
        set { rewardPointsWon = value; }
    }
    
    public int TokensWon
    {
        get { return tokensWon; }
        set { tokensWon = value; }
    }

    #endregion //Data

    #endregion //Public
}
