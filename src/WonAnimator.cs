/*
 * Shows a win banner over a blackjack hand. It uses the double-down banner when
 * setDoubleDown(true) was called before Animate. It centres the chosen banner horizontally over
 * the hand's cards, fires the matching animator trigger, and then waits until OnComplete or Skip
 * sets the completion flag, plus another 0.1 s.
 */
using System.Collections;
using UnityEngine;

public class WonAnimator : MonoBehaviour, IBlackjackAnimation
{
    [SerializeField] private SpriteRenderer wonBanner = null;
    [SerializeField] private SpriteRenderer doubleDownWonBanner = null;
    [SerializeField] private Animator animator = null;
    private SpriteRenderer banner;

    private CardHand hand;

    private bool isComplete;
    private bool isDoubleDown;

    public void Initialize( CardHand hand)
    {
        this.hand = hand;
    }
    
    public void setDoubleDown(bool isDoubleDown = false)
    {
        this.isDoubleDown = isDoubleDown;
    }
    
    public Coroutine Animate()
    {
        if (isDoubleDown)
        {
            return StartCoroutine(doubleDownWon());
        }
        return StartCoroutine(won());
    }

    public void Skip()
    {
        animator.SetTrigger("IdleState");
        isComplete = true;
    }

    private void initializeParams()
    {
        // Needs at least two cards, because the spacing is measured between the first two.
        float cardWidth = hand.GetCard(0).Size.x;
        float cardsOffset = hand.GetCard(1).transform.position.x - hand.GetCard(0).transform.position.x;
        float width = ( hand.CardsCount - 1 ) * cardsOffset + cardWidth;
        Vector3 position = hand.transform.position;
        // For card width 2, spacing 1 and 3 cards, the width is 2*1+2=4, so x = hand x + 2 - 1.5 =
        // hand x + 0.5.
        float x = position.x + width / 2 - ( cardWidth + cardsOffset ) / 2;
        banner.transform.position = new Vector3(x, banner.transform.position.y, banner.transform.position.z);
    }
    
    private IEnumerator won()
    {
        isComplete = false;
        // The banner has to be chosen before initializeParams, because that method moves whichever
        // banner is current.
        banner = wonBanner;
        initializeParams();
        animator.SetTrigger("Won");

        while (!isComplete) yield return null;
        yield return new WaitForSeconds(0.1F);
    }
    
    private IEnumerator doubleDownWon()
    {
        isComplete = false;
        banner = doubleDownWonBanner;
        initializeParams();
        animator.SetTrigger( "DoubleWon" );

        while (!isComplete) yield return null;
        yield return new WaitForSeconds(0.1F);
    }

    public void OnComplete()
    {
        isComplete = true;
    }

    public void PlayWonSound()
    {
        SoundManager.Instance.PlayWonSound();
        
    }
}
