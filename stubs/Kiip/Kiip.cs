// Stand-in for the Kiip rewards ad service (its Unity plug-in): no ad network is here. A saved moment is ready at once;
// showing its poptart shows and dismisses it, and its content is the reward that Rewards holds for the moment (none
// unless a test's own call sets one).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Kiip : MonoBehaviour
{
    public class Content
    {
        public int quantity;

        public override string ToString() { return "Content(" + quantity + ")"; }
    }

    /// <summary>The reward each moment gives; empty: moments show no content.</summary>
    public static readonly Dictionary<string, int> Rewards = new Dictionary<string, int>();

    static string lastMoment;

    public static event Action sessionStartedEvent;
    public static event Action<string> sessionFailedToStartEvent;
    public static event Action<bool> onSaveMomentFinishedEvent;
    public static event Action<string> onSaveMomentFailedEvent;
    public static event Action<Content> onContentEvent;
    public static event Action onShowModalEvent;
    public static event Action onDismissModalEvent;
    public static event Action onShowPoptartEvent;
    public static event Action onDismissPoptartEvent;
    public static event Action onShowNotificationEvent;
    public static event Action onClickNotificationEvent;
    public static event Action onDismissNotificationEvent;
    public static event Action onVideoShowEvent;
    public static event Action onVideoDismissEvent;

    public static void Init(string appKey, string appSecret)
    {
        Player.Post(() => sessionStartedEvent?.Invoke());
    }

    public static void saveMoment(string momentId)
    {
        lastMoment = momentId;
        Player.Post(() => onSaveMomentFinishedEvent?.Invoke(true));
    }

    public static void showPoptart()
    {
        string moment = lastMoment;
        Player.Post(() =>
        {
            onShowPoptartEvent?.Invoke();
            if (moment != null && Rewards.TryGetValue(moment, out int quantity)) onContentEvent?.Invoke(new Content { quantity = quantity });
            onDismissPoptartEvent?.Invoke();
        });
    }
}
