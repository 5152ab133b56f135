using System.Collections;
using UnityEngine;

/// <summary>
/// The dealer's hand animator: the dealer picks a card from the shoe into the hand; the card that
/// completes the dealer's hand is followed by its value being called out.
/// </summary>
public class DealerHandAnimator : HandAnimator
{
    public Coroutine AnimateDealerPick(BlackJackCard cardData)
    {
        return StartCoroutine(dealerPick(cardData));
    }

    public Coroutine AnimateDealerGetsHand(BlackJackCard cardData)
    {
        return StartCoroutine(dealerGetsHand(cardData));
    }

    private IEnumerator dealerPick(BlackJackCard cardData)
    {
        yield return AnimateAddCard(cardData);
        hand.AddCard(cardData);
    }

    private IEnumerator dealerGetsHand(BlackJackCard cardData)
    {
        yield return dealerPick(cardData);
        yield return hand.PlayHandSound();
    }
}
