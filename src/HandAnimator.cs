using System.Collections;
using UnityEngine;

using SyreRia;

/// <summary>
/// Plays the animations of one hand: cards flying in, split, bust, blackjack, the results with the coins
/// flying to the balance, and the cards swept away at the end of a round.
/// </summary>
public class HandAnimator : MonoBehaviour
{
    protected const float CARD_FLY_TIME = 0.3f;
    protected const float SPLIT_TIME = 0.4f;
    protected const float BUST_TIME = 0.6f;
    protected const float BLACKJACK_TIME = 0.8f;
    protected const float LOST_TIME = 0.6f;
    protected const float PUSH_TIME = 0.6f;

    [SerializeField]
    protected SweepAwayAnimator sweepAwayAnimator;
    [SerializeField]
    protected WonAnimator wonAnimator;

    protected Game game;
    protected GameResources gameResources;
    protected CardHand hand;
    protected BlackJackGame blackJackGame;
    protected Transform guiRoot;

    public virtual void Initialize(Game game, GameResources gameResources, CardHand hand, BlackJackGame blackJackGame, Transform guiRoot)
    {
        this.game = game;
        this.gameResources = gameResources;
        this.hand = hand;
        this.blackJackGame = blackJackGame;
        this.guiRoot = guiRoot;

        sweepAwayAnimator.Initialize(game, hand, gameResources);
        wonAnimator.Initialize(hand);
    }

    public virtual void Reset()
    {
        sweepAwayAnimator.Skip();
        wonAnimator.Skip();
    }

    #region Animations

    public Coroutine AnimateAddCard(BlackJackCard cardData)
    {
        return wait(CARD_FLY_TIME);
    }

    public Coroutine AnimateSweepAway()
    {
        return sweepAwayAnimator.Animate();
    }

    public Coroutine AnimateBust()
    {
        return wait(BUST_TIME);
    }

    public Coroutine AnimateBlackJack()
    {
        return wait(BLACKJACK_TIME);
    }

    public Coroutine AnimateSplit()
    {
        return wait(SPLIT_TIME);
    }

    public Coroutine AnimateWin(bool doubledDown)
    {
        wonAnimator.setDoubleDown(doubledDown);
        return wonAnimator.Animate();
    }

    public Coroutine AnimateLost(bool doubledDown)
    {
        return wait(LOST_TIME);
    }

    public Coroutine AnimatePush()
    {
        return wait(PUSH_TIME);
    }

    /// <summary>
    /// Credits what the hand won; when the coins go to the balance (won), they fly from the hand to the tool bar.
    /// </summary>
    public void AnimateCoinsFly(int tokens, int rewardPoints, bool won)
    {
        if (tokens > 0)
            blackJackGame.Controller.AddTokens(tokens);
        if (rewardPoints > 0)
            blackJackGame.Controller.AddRewardPoints(rewardPoints);

        if (won && (tokens > 0 || rewardPoints > 0))
            GALROREL.I.Animations.MoveParticles(tokens, rewardPoints, 0, null, guiRoot.position, guiRoot.position);
    }

    #endregion

    protected Coroutine wait(float time)
    {
        return StartCoroutine(waitFor(time));
    }

    private IEnumerator waitFor(float time)
    {
        yield return new WaitForSeconds(time);
    }
}
