/*
 * Shows a short toast announcing the player's leaderboard rank, then dismisses itself after a
 * delay. Initialize must run before Start because it sets the text and stores the optional
 * callback. Start then runs a coroutine that waits secondsBeforeHide seconds, invokes the callback
 * if there is one, and hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardToasterPopup : AbstractPopup
{
    private static readonly Dictionary<LeaderboardType, string> LeaderboardNames = new Dictionary<LeaderboardType, string>
    {
        { LeaderboardType.GLOBAL, "World" },
        { LeaderboardType.TERMINAL, "Terminal" },
        { LeaderboardType.VENUE, "Venue" }
    };

    private const string SHOW_TEXT_FORMAT = "#{0} On {1} Leaderboard";

    public delegate void Handler();

    [SerializeField]
    private Text placeText;
    [SerializeField]
    private float secondsBeforeHide;

    private Handler handler;

    Animator animator;

    public void Initialize(int place, LeaderboardType leaderboard, Handler handler = null)
    {
        // place is zero-based, so place 0 on GLOBAL shows "#1 On World Leaderboard"; a type
        // missing from LeaderboardNames makes the dictionary indexer throw KeyNotFoundException.
        placeText.text = string.Format(SHOW_TEXT_FORMAT, place + 1, LeaderboardNames[leaderboard]);
        animator = GetComponent<Animator>();
        this.handler = handler;
    }

    private IEnumerator waitAndHide()
    {
        yield return new WaitForSeconds(secondsBeforeHide);
        resolve();
    }

    private void resolve()
    {
        if (handler != null)
            handler.Invoke();

        Hide();
    }

    protected override void Start()
    {
        StartCoroutine(waitAndHide());
    }
}
