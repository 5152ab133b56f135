/*
 * Dealer-side hand that keeps its first card face down as the hole card until ShowHoleCard reveals
 * it. While the hole card is hidden, ShowHandValue shows only the second card's value when two
 * cards are held. DeactivateHand clears the revealed flag for the next round. Dealing animations
 * are delegated to the dealer-specific animator.
 */
using System.Collections;

using UnityEngine;

using SyreRia;

public class DealerCardHand : CardHand
{
    private const string GUI_HAND_PREFAB = "GUIDealerHand";
    
    private const string CARD_PREFAB_NAME = "Card";

    protected override string guiHandPrefabName { get { return GUI_HAND_PREFAB; } }
    protected override string cardPrefabName { get { return CARD_PREFAB_NAME; } }

    private bool holeCardShown;

    public bool FirstCardShown { get { return holeCardShown; } }

    /// <summary>
    /// Both casts use "as", so they yield null when the base table or animator is not of the dealer
    /// type.
    /// </summary>
    private DealerGameTable dealerGameTable { get { return table as DealerGameTable; } }
    private DealerHandAnimator dealerHandAnimator { get { return animator as DealerHandAnimator; } }
    
    // Logic
    public override void AddCard(BlackJackCard cardData)
    {
        base.AddCard(cardData);

        // show the back of the first card for dealer (see "hole card" rules).
        if (!holeCardShown && CardsCount == 1)
        {
            // The check runs on every add but matches only when the first card arrives, so later
            // cards keep whatever side base.AddCard gave them.
            cards[0].SetSide(Card.CardSide.Back);
        }
    }

    // Visual
    protected override IEnumerator animateAddCard(BlackJackCard cardData)
    {
        // The card joins the hand only after its animation finishes, so the face-down flip happens
        // at that point.
        yield return animator.AnimateAddCard(cardData);
        AddCard(cardData);
    }

    protected override IEnumerator playHandSound()
    {
        float time = 0.0f;

        // With an ace, both totals are announced while both stay at or below 21. For example, A+6
        // gives 7 and 17. A+6+9 gives 16 and 26, so only localValue is announced.
        if (HasAce && localLowValue <= 21 && localHighValue <= 21)
        {
            time = SoundManager.Instance.PlayHandValueSound(localLowValue, localHighValue, true);
        }
        else
        {
            time = SoundManager.Instance.PlayHandValueSound(localValue, true);
        }

        yield return new WaitForSeconds(time);
    }
    
    public override void DeactivateHand()
    {
        base.DeactivateHand();
        holeCardShown = false;
    }

    /// <summary>
    /// Reveals the hole card and refreshes the value over all cards. It returns a 0.5 s wait
    /// coroutine the caller can yield on.
    /// </summary>
    public Coroutine ShowHoleCard()
    {
        cards[0].SetSide(Card.CardSide.Front);
        holeCardShown = true;
        ShowHandValue();
        return StartCoroutine(waitSecond());
    }
    
    private IEnumerator waitSecond()
    {
        yield return new WaitForSeconds(0.5f);
    }

    public Coroutine AnimateDealerPick(BlackJackCard cardData)
    {
        return dealerHandAnimator.AnimateDealerPick(cardData);
    }

    public Coroutine AnimateDealerGetsHand(BlackJackCard cardData)
    {
        return dealerHandAnimator.AnimateDealerGetsHand(cardData);
    }

    public override void ShowHandValue()
    {
        // For example, with a hidden hole card under K and 6, only the 6 is valued. After the
        // reveal, or with any other card count, all cards are valued.
        if (!holeCardShown && cards.Count == 2)
        {
            view.ShowHandValue(new Card[1] { cards[1] });
        }
        else
        {
            view.ShowHandValue(cards.ToArray());
        }
    }
}
