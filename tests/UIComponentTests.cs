using System.Collections;
using System.Collections.Generic;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Player")]
public class UIComponentTests
{
    class Waiter : MonoBehaviour
    {
        public bool Done;

        public void Wait(Coroutine animation) { StartCoroutine(WaitAndMarkDone(animation)); }

        IEnumerator WaitAndMarkDone(Coroutine animation)
        {
            yield return animation;
            Done = true;
        }
    }

    [Fact]
    public void APageAnimatesInOverItsTransitionsTimeThenOut()
    {
        var page = new GameObject("page");
        var animation = page.AddComponent<FOSimpleTransitionAnimation>();
        var canvasGroup = page.AddComponent<CanvasGroup>();
        var alpha = page.AddComponent<TransitionAlpha>();
        alpha.from = 0f;
        alpha.to = 1f;
        alpha.delay = 0.1f;
        alpha.duration = 0.3f;
        var move = page.AddComponent<TransitionMove>();
        move.from = new Vector2(0f, -200f);
        move.to = Vector2.zero;
        move.duration = 0.2f;
        animation.Transitions = new BaseTween[] { alpha, move };

        var shown = page.AddComponent<Waiter>();
        shown.Wait(animation.AnimateIn());
        Player.RunFor(0.3f);
        Assert.False(shown.Done);
        Assert.InRange(canvasGroup.alpha, 0.01f, 0.99f);
        Assert.Equal(Vector2.zero, ((RectTransform)page.transform).anchoredPosition);

        Player.RunFor(0.2f);
        Assert.True(shown.Done);
        Assert.Equal(1f, canvasGroup.alpha);

        var hidden = page.AddComponent<Waiter>();
        hidden.Wait(animation.AnimateOut());
        Player.RunFor(0.5f);
        Assert.True(hidden.Done);
        Assert.Equal(0f, canvasGroup.alpha);
        Assert.Equal(new Vector2(0f, -200f), ((RectTransform)page.transform).anchoredPosition);
    }

    [Fact]
    public void ANumberCountsUpInWholeStepsAndEndsOnItsValue()
    {
        TextAnimator label = null;
        Player.Build(() => label = new GameObject("tokensLabel").AddComponent<TextAnimator>());
        Text text = label.GetComponent<Text>();

        label.SetValue(100, "{0} tokens");
        Assert.Equal("100 tokens", text.text);

        label.SetValue(400.5f, "{0} tokens", true, 0.3f);
        Player.RunFor(0.15f);
        int shown = int.Parse(text.text.Split(' ')[0]);
        Assert.InRange(shown, 101, 399);

        Player.RunFor(0.2f);
        Assert.Equal("400.5 tokens", text.text);

        label.SetToZero(true, 0.2f);
        Player.RunFor(0.3f);
        Assert.Equal("0 tokens", text.text);
    }

    [Fact]
    public void SettingTheTipDoesNotReportAChangeButTheUsersPickDoes()
    {
        FOCheckInfoView view = null;
        Player.Build(() => view = new GameObject("checkInfo").AddComponent<FOCheckInfoView>());
        view.transform.Find("closeYourTabButton").gameObject.AddComponent<Text>();
        var results = new List<FOCheckInfoView.Result>();
        view.Initialize(new OpenTabInfo(), true, (result, totalGratuity, tabGratuity) => results.Add(result));
        view.SetCheckInfo(40f, 0f, 30f, 10f);
        Player.Frame();

        view.SetTipPercent(18);
        Assert.Empty(results);
        Assert.Equal("$7.20", view.transform.Find("gratuityText").GetComponent<Text>().text);

        view.GetComponentInChildren<VerticalScrollSnap>().SnapTo(20);
        Assert.Equal(new[] { FOCheckInfoView.Result.GratuityChange }, results);
        Assert.Equal("$8.00", view.transform.Find("gratuityText").GetComponent<Text>().text);
    }
}
