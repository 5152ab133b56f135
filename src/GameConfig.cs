/*
 * Holds blackjack table rules as plain settable values: bets, deck count, the dealer soft 17
 * action, doubling, splitting, surrender and payout settings. BlackJackHand's constructor reads
 * DoubleStartMin, DoubleStartMax, DoubleAfterSplit and ResplitAces from it. A new instance has
 * every number 0, every flag false and BetAmounts null.
 */
using SyreRia;

public class GameConfig
{
    int baseBet;
    int maxBetMultiplier;
    int[] betAmounts;
    int decksCount;
    DealerSoft17Action dealerSoft17Action;
    /// <summary>
    /// When false, BlackJackHand allows doubling only on a hand whose split counter is 0.
    /// </summary>
    bool doubleAfterSplit;
    /// <summary>
    /// With doubleStartMax, an inclusive range of hand values that allow doubling; 9 and 11 permit
    /// 9, 10 and 11, while the defaults 0 and 0 pass only a value of 0.
    /// </summary>
    int doubleStartMin;
    int doubleStartMax;
    int maxResplits;
    /// <summary>
    /// When false, a pair of aces can be split only on a hand whose split counter is 0.
    /// </summary>
    bool resplitAces;
    bool hitSplitAces;
    bool playerLosesOriginalBet;
    SurrenderRule surrenderRule;
    BjackWin blackjackWin;
    BjackWin scoreWin;
    BjackWin pushWin;
    
    public int BaseBet
    {
        get { return baseBet; }
        set { baseBet = value; }
    }

    public int MaxBetMultiplier
    {
        get { return maxBetMultiplier; }
        set { maxBetMultiplier = value; }
    }

    /// <summary>
    /// The getter returns the stored array itself, so changing its elements changes this config.
    /// </summary>
    public int[] BetAmounts
    {
        get { return betAmounts; }
        set { betAmounts = value; }
    }

    public DealerSoft17Action DealerSoft17Action
    {
        get { return dealerSoft17Action; }
        set { dealerSoft17Action = value; }
    }

    public int DecksCount
    {
        get { return decksCount; }
        set { decksCount = value; }
    }

    public bool DoubleAfterSplit
    {
        get { return doubleAfterSplit; }
        set { doubleAfterSplit = value; }
    }

    public int DoubleStartMax 
    {
        get { return doubleStartMax; }
        set { doubleStartMax = value; }
    }

    public int DoubleStartMin
    {
        get { return doubleStartMin; }
        set { doubleStartMin = value; }
    }

    public bool HitSplitAces
    {
        get { return hitSplitAces; }
        set { hitSplitAces = value; }
    }

    public int MaxResplits
    {
        get { return maxResplits; }
        set { maxResplits = value; }
    }

    public bool PlayerLosesOriginalBet
    {
        get { return playerLosesOriginalBet; }
        set { playerLosesOriginalBet = value; }
    }

    public bool ResplitAces
    {
        get { return resplitAces; }
        set { resplitAces = value; }
    }

    public SurrenderRule SurrenderRule
    {
        get { return surrenderRule; }
        set { surrenderRule = value; }
    }

    public BjackWin BlackjackWin
    {
        get { return blackjackWin; }
        set { blackjackWin = value; }
    }

    public BjackWin PushWin
    {
        get { return pushWin; }
        set { pushWin = value; }
    }

    public BjackWin ScoreWin
    {
        get { return scoreWin; }
        set { scoreWin = value; }
    }
}
