// Stand-in for the UniWebView plug-in's web view (the plug-in is not here): Load fetches the page over real HTTP and
// reports its start and end on the main thread; nothing is drawn. The page's messages ("uniwebview://...") come from the
// typed command `web MESSAGE`, handed to the open web view.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    public event LoadBeginDelegate OnLoadBegin;
    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;

    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
    static readonly List<UniWebView> loaded = new List<UniWebView>();

    int loads;
    string state = "";
    string spinnerLabel;
    bool showSpinner;

    public string url { get; set; }

    public UniWebViewEdgeInsets insets { get; set; } = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public bool autoShowWhenLoadComplete { get; set; }

    public void Load()
    {
        loaded.Remove(this);
        loaded.Add(this);
        int load = ++loads;
        string loading = url;
        state = showSpinner ? "\"" + spinnerLabel + "\"" : "loading";
        if (OnLoadBegin != null) OnLoadBegin(this, loading);
        Task<string> task = Fetch(loading);
        Player.Await(task, () =>
        {
            if (this == null || load != loads) return;
            bool success = task.Result == null;
            state = success ? (autoShowWhenLoadComplete ? "shown" : "loaded") : "failed: " + task.Result;
            if (OnLoadComplete != null) OnLoadComplete(this, success, task.Result);
        });
    }

    public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        state = "hidden";
        if (finishAction != null) finishAction();
    }

    /// <summary>Nothing is drawn: the colour has no effect.</summary>
    public void SetBackgroundColor(Color color) { }

    public void SetShowSpinnerWhenLoading(bool show) { showSpinner = show; }

    public void SetSpinnerLabelText(string text) { spinnerLabel = text; }

    /// <summary>Hands a message to the open web view (the most recently loaded one that is active and not destroyed), as
    /// its page would send it; false when no web view is open.</summary>
    internal static bool HandMessage(string raw)
    {
        loaded.RemoveAll(w => w == null);
        UniWebView open = loaded.FindLast(w => w.isActiveAndEnabled);
        if (open == null) return false;
        if (open.OnReceivedMessage != null) open.OnReceivedMessage(open, new UniWebViewMessage(raw));
        return true;
    }

    /// <summary>The page's state, for the typed command <c>show</c>.</summary>
    internal override string Describe() { return loads == 0 ? "[web]" : "[web " + url + " " + state + "]"; }

    /// <summary>Null when the page loaded, else what went wrong.</summary>
    static async Task<string> Fetch(string pageUrl)
    {
        try
        {
            using (HttpResponseMessage answer = await client.GetAsync(pageUrl).ConfigureAwait(false))
                return answer.IsSuccessStatusCode ? null : (int)answer.StatusCode + " " + answer.ReasonPhrase;
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }
}
