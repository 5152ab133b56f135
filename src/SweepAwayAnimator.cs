/*
 * Plays a sweep-away animation for a blackjack hand. It spawns one card sprite per card in the
 * hand under cardsRoot and lays them out as an overlapping row through the horizontal group. It
 * then spreads that row, fires the animator trigger and tweens handToAnimate toward FLY_TARGET.
 * The coroutine waits until OnComplete or Skip sets the completion flag, then destroys the sprites
 * and snaps handToAnimate back to the animator's pose. Initialize must run before Animate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SyreRia;
using UnityEngine;
using Object = UnityEngine.Object;

public class SweepAwayAnimator : BaseMonoBehaviour, IBlackjackAnimation
{
    const float WIDTH_MULTIPLIER = 0.75f;
    private const float FLY_DURATION = 0.91F;
    private Vector3 FLY_TARGET = new Vector3(-4.5F, 11F, 0);
    [SerializeField] private Transform cardsRoot = null;
    [SerializeField] private HorizontalGroup horizontalGroup = null;
    [SerializeField] private Animator animator = null;
    [SerializeField] private Transform handToAnimate = null;

    private List<GameObject> cardGOs = new List<GameObject>();
    private CardHand hand;
    private Game game;
    private GameResources gameResources;

    private Card[] cards;
    private bool isComplete;

    public void Initialize(Game game, CardHand hand, GameResources gameResources)
    {
        this.game = game;
        this.hand = hand;
        this.gameResources = gameResources;
    }

    public Coroutine Animate()
    {
        // Takes the hand's cards once at the start, so the sprites built later match the hand as
        // it was at this moment.
        cards = hand.AllCards;
        return StartCoroutine(sweepAway());
    }

    public void Skip()
    {
        animator.SetTrigger("IdleState");
        isComplete = true;
    }

    private void initializeParams()
    {
        // Requires at least one card in the hand; the first card's width sets the spacing for the
        // whole row.
        horizontalGroup.Width = hand.GetCard(0).Size.x;
        horizontalGroup.ZOffset = -1;
        // With a card width of 2 the offset starts at -1.5.
        horizontalGroup.Offset = -horizontalGroup.Width * WIDTH_MULTIPLIER;

        foreach (Card card in cards)
        {
            cardGOs.Add(createCard(card.Data.Code));
        }
        
        horizontalGroup.UpdateGroup();
    }
    
    private IEnumerator sweepAway()
    {
        isComplete = false;
        initializeParams();
        yield return new WaitForSeconds( 0.2F );
        // Moves the offset from -0.75 to -1 card width over 0.2 s, which is -1.5 to -2 for width
        // 2, and rebuilds the layout at each step. The call is not awaited; the next 0.2 s wait
        // matches its length.
        ValueChange(horizontalGroup.Offset, -horizontalGroup.Width, 0.2F, value =>
        {
            horizontalGroup.Offset = value;
            horizontalGroup.UpdateGroup();
        }, null);
        yield return new WaitForSeconds(0.2F);
        animator.SetTrigger("SweepAway");
        // The move starts 0.24 s after the trigger and lasts 0.91 s.
        CoolestTween.moveTo(handToAnimate, FLY_TARGET, FLY_DURATION, new CTweenConfig().setDelay(0.24f).setEaseType(CTEaseType.EaseOutQuad));
        
        while (!isComplete) yield return null;
        // Cleanup and the pose reset happen on the normal finish and after Skip, so the next run
        // starts from the animator's pose with no leftover sprites.
        destroyCards();
        handToAnimate.position = animator.transform.position;
        handToAnimate.rotation = animator.transform.rotation;
    }

    private GameObject createCard( string code )
    {
        SpriteRenderer cardPrefab = gameResources.GetPrefabByName<SpriteRenderer>("SweepAwayCard");
        SpriteRenderer card = Object.Instantiate(cardPrefab);

        card.transform.SetParent(cardsRoot);
        card.transform.localScale = cardsRoot.transform.localScale;

        card.sprite = gameResources.GetSpriteByName(code);

        return card.gameObject;
    }

    private void destroyCards()
    {
        foreach (GameObject go in cardGOs)
        {
            Destroy(go);
        }
        
        // Clearing the list stops a later run from destroying objects that are already gone.
        cardGOs.Clear();
    }
    
    public void AnimateFly()
    {
    }

    public void OnComplete()
    {
        // Meant to be called when the animation finishes, which ends the wait in sweepAway.
        isComplete = true;
    }
}
