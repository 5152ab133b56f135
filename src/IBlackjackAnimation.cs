using UnityEngine;

/// <summary>
/// An animation of the blackjack table that a hand animator plays and waits for.
/// </summary>
public interface IBlackjackAnimation
{
    Coroutine Animate();

    void Skip();

    void OnComplete();
}
