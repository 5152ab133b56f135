/*
 * FlowService keeps one tracked flow in a single slot: most Start methods terminate whatever is
 * there, build a new flow with a completion lambda, store it and call Start(false). Each
 * completion lambda clears the slot before forwarding its result to the caller's optional handler.
 * Navigation-confirm and idle flows first move the interrupted flow into lastFlow, and when they
 * finish, restoreFlow puts it back and calls Start(true) on it. The pin-auth and set-tip flows are
 * started without touching the slot, so they run alongside the tracked flow and are never
 * terminated by this service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0108

namespace SyreRia
{
  public class FlowService : AbstractGalrorelService
  {
    /// <summary>
    /// The one tracked flow, or null. It is emptied by terminateCurrent and by the completion
    /// callback of every flow stored here.
    /// </summary>
    private AbstractFlow currentFlow          = null;
    /// <summary>
    /// Flow interrupted by a navigation-confirm or idle flow, kept so restoreFlow can restart that
    /// same instance. It holds at most one flow.
    /// </summary>
    private AbstractFlow lastFlow             = null;


    /// <summary>
    /// True only while a flow sits in the slot. The pin-auth and set-tip flows started below never
    /// enter the slot, so they do not count here.
    /// </summary>
    public Boolean HasFlow
    {
      get { return currentFlow != null; }
    }

    /// <summary>
    /// A plain type test on the slot. With no flow in the slot, every `is` test fails and the
    /// result is false.
    /// </summary>
    public Boolean IsTransactionFlow
    {
      get
      {
        return currentFlow is CreditCardPaymentFlow || currentFlow is PinAuthFlow || currentFlow is SetTipFlow;
      }
    }

    /// <summary>
    /// The callback goes through handleAuthFlowComplete, which clears the slot before the handler
    /// runs. A handler that starts another flow therefore leaves that new flow tracked instead of
    /// having it wiped out afterwards.
    /// </summary>
    public void StartWelcomeFlow(AuthFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new WelcomeFlow((AuthFlowInfo info) => {
        handleAuthFlowComplete(info, handler);
      });
      currentFlow.Start(false);
    }

    public void StartPremiumWelcomeFlow(AuthFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new PremiumWelcomeFlow((AuthFlowInfo info) => {
        handleAuthFlowComplete(info, handler);
      });
      currentFlow.Start(false);
    }

    public void StartWinRegistrationFlow(int softCurrency, int rewardPoints, AuthFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new WinRegisterFlow(softCurrency, rewardPoints, (AuthFlowInfo info) => {
        handleAuthFlowComplete(info, handler);
      });
      currentFlow.Start(false);
    }
    
    /// <summary>
    /// This method takes no handler, so completion only empties the slot.
    /// </summary>
    public void StartRegisterFlow()
    {
      terminateCurrent();
      currentFlow = new NavBarRegisterFlow((AuthFlowInfo info) => {
        handleAuthFlowComplete(info);
      });
      currentFlow.Start(false);
    }

    public void StartProfileFlow(AuthFlow.Handler handler = null)
    {
      terminateCurrent();
      // The caller's handler runs here after handleAuthFlowComplete has cleared the slot. That is
      // the same order as in the other auth-style flows.
      currentFlow = new ProfileFlow((AuthFlowInfo info) => {
        handleAuthFlowComplete(info);
        if (handler != null)
        {
          handler(info);
        }
      });
      currentFlow.Start(false);
    }
    
    public void StartWinPrizesFlow(WonPrizesFlow.Handler handler = null)
    {
      terminateCurrent();
      // This callback clears the slot without checking which flow is in it, unlike the identity
      // check in StartEarnFlow.
      currentFlow = new WonPrizesFlow((WonPrizesFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartRecentPrizesWonFlow(RecentPrizesWonFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new RecentPrizesWonFlow((RecentPrizesWonFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartPaymentLoginSuccessFlow(int productValue, AuthFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new PaymentSuccessFlow(productValue, (AuthFlowInfo info) => {
        handleAuthFlowComplete(info, handler);
      });
      currentFlow.Start(false);
    }

    /// <summary>
    /// A rewardId of -1 is passed through unchanged as the default. Its completion handler carries
    /// no result.
    /// </summary>
    public void StartRewardCenterFlow(int rewardId = -1, Boolean showPendingClaims = false, RewardCenterFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new RewardCenterFlow(rewardId, showPendingClaims, () => {
        currentFlow = null;
        if (handler != null)
        {
          handler();
        }
      });
      currentFlow.Start(false);
    }

    public void StartEarnFlow(Boolean noFunds, EarnFlow.Handler handler = null)
    {
      terminateCurrent();
      // The variable is declared and assigned null first so the lambda can capture it. C# rejects
      // a local that is read inside its own initializer as unassigned.
      AbstractFlow flow = null;
      flow = new EarnFlow(noFunds, (EarnFlow.Result result) => {
        // The slot is cleared only if it still holds this instance. A late completion from an
        // older EarnFlow, arriving after a newer flow was started, leaves the newer flow tracked.
        if (currentFlow == flow)
        {
          currentFlow = null;
        }
        if (handler != null)
        {
          handler(result);
        }
      });
      // The flow is stored only after construction, when `flow` refers to the new instance the
      // lambda compares against.
      currentFlow = flow;
      flow.Start(false);
    }

    /// <summary>
    /// Every argument is handed to VastAdFlow unchanged. This handler parameter has no default, yet
    /// null is still tolerated in the callback.
    /// </summary>
    public void StartVastAdFlow(AdType adType, String url, String clickThroughUrl, int duration, VastEvents vastEvents, VastAdFlow.Handler handler)
    {
      terminateCurrent();
      currentFlow = new VastAdFlow(adType, url, clickThroughUrl, duration, vastEvents, (VastAdFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartCreditUpSellFlow(int winRp, int lostRP, Boolean freeGamesAvailable = true, CreditUpSellFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new CreditUpSellFlow(winRp, lostRP, freeGamesAvailable, (CreditUpSellFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartSurveyFlow(SurveyFlow.SurveyType type, TypeFormSurvey survey = null, SurveyFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new SurveyFlow(type, survey, (SurveyFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartLeaderboardFlow(Boolean submit, int score = 0, System.Collections.Generic.List<LeaderboardEntrance> entrances = null, LeaderboardFlow.Handler handler = null)
    {
      terminateCurrent();
      // The leaderboard handler receives a nickname alongside the result.
      currentFlow = new LeaderboardFlow(submit, score, entrances, (LeaderboardFlow.Result result, String nickname) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result, nickname);
        }
      });
      currentFlow.Start(false);
    }

    public void StartScoreSubmitFlow(int score, ScoreSubmitFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new ScoreSubmitFlow(score, (ScoreSubmitFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartGameSwitchFlow(GameSwitchFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new GameSwitchFlow((GameSwitchFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartAppStoreFlow(AppStoreFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new AppStoreFlow((AppStoreFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartScoreResetFlow(ScoreResetFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new ScoreResetFlow((ScoreResetFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartConfigChangeFlow(Config.UrlConfig[] configs, Dictionary<string, string> terminals, String password, String clientVersion, ConfigInfo info = null, ConfigChangeFlow.Handler handler = null)
    {
      terminateCurrent();
      // The callback forwards a save flag and a ConfigInfo together with the result.
      currentFlow = new ConfigChangeFlow(configs, terminals, password, clientVersion, info, (ConfigChangeFlow.Result result, Boolean save, ConfigInfo configInfo) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result, save, configInfo);
        }
      });
      currentFlow.Start(false);
    }

    public void StartTermsAndConditionsFlow(TermsAndConditionsFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new TermsAndConditionsFlow(() => {
        currentFlow = null;
        if (handler != null)
        {
          handler();
        }
      });
      currentFlow.Start(false);
    }

    public void StartFoodPaymentFlow(List<FoodOrder> orders, float tipAmount, OrderType orderType, PaymentType paymentType, CreditCardPaymentFlow.Handler handler)
    {
      terminateCurrent();
      // The same flow type serves both food and item payments. What differs is which
      // Set…PaymentInfo call follows construction.
      currentFlow = new CreditCardPaymentFlow((CreditCardPaymentFlow.Message message) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(message);
        }
      });
      (currentFlow as CreditCardPaymentFlow).SetFoodPaymentInfo(orders, tipAmount, orderType, paymentType);
      // Start comes after the payment details are attached, so the flow already has them when it
      // starts.
      currentFlow.Start(false);
    }

    public void StartGalrorelItemPaymentFlow(String galrorelItemId, int count, CreditCardPaymentFlow.Handler handler)
    {
      terminateCurrent();
      currentFlow = new CreditCardPaymentFlow((CreditCardPaymentFlow.Message message) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(message);
        }
      });
      (currentFlow as CreditCardPaymentFlow).SetCreditsPaymentInfo(galrorelItemId, count);
      currentFlow.Start(false);
    }

    public void StartPinAuthFlow(String pin, float checkTotal, String productType, PinAuthFlow.Handler handler)
    {
      // Neither terminateCurrent nor the slot is used here. The flow runs beside whatever is
      // current, and HasFlow and IsTransactionFlow never see it.
      PinAuthFlow flow = new PinAuthFlow(pin, checkTotal, productType, (PinAuthFlow.Result result) => {
        if (handler != null)
        {
          handler(result);
        }
      });
      flow.Start(false);
    }

    public void StartSetTipFlow(float tipAmount, SetTipFlow.Handler handler)
    {
      // This is untracked like the pin-auth flow: nothing is terminated and no reference is kept
      // after Start.
      SetTipFlow flow = new SetTipFlow(tipAmount, (SetTipFlow.Result result) => {
        if (handler != null)
        {
          handler(result);
        }
      });
      flow.Start(false);
    }

    public void StartContactUsFlow(ContactUsFlow.Handler handler = null)
    {
      terminateCurrent();
      currentFlow = new ContactUsFlow((ContactUsFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
      });
      currentFlow.Start(false);
    }

    public void StartNavigationConfirmFlow(NavigationConfirmFlow.Handler handler = null)
    {
      //Prevents a confirm flow from being set as the lastFlow incase the user opens multiple confirm flows
      if (currentFlow != null && currentFlow.GetType() != typeof(NavigationConfirmFlow))
      {
        lastFlow = currentFlow;
      }
      // The flow just saved into lastFlow is terminated here as well. restoreFlow later calls
      // Start(true) on that same terminated instance.
      terminateCurrent();
      currentFlow = new NavigationConfirmFlow((NavigationConfirmFlow.Result result) => {
        currentFlow = null;
        if (handler != null)
        {
          handler(result);
        }
        // The saved flow is restarted only after the caller's handler has run. restoreFlow then
        // overwrites the slot with it.
        restoreFlow();
      });
      currentFlow.Start(false);
    }

    public void StartIdleFlow(IdleFlow.Handler handler = null)
    {
      //Prevents an idle flow from being set as the lastFlow incase the user backs to back idle flows
      if (currentFlow != null && currentFlow.GetType() != typeof(IdleFlow))
      {
        lastFlow = currentFlow;
      }
      terminateCurrent();
      currentFlow = new IdleFlow(() => {
        currentFlow = null;
        if(handler != null)
        {
          handler();
        }
        restoreFlow();
      });
      currentFlow.Start(false);
    }

    /// <summary>
    /// Only the slot is cleared here. A flow saved in lastFlow stays pending and is restarted by
    /// the next confirm or idle completion.
    /// </summary>
    public void TerminateCurrentFlow()
    {
      terminateCurrent();
    }

    /// <summary>
    /// Terminate runs before the reference is dropped. With an empty slot this does nothing, so
    /// calling it twice is harmless.
    /// </summary>
    private void terminateCurrent()
    {
      if (currentFlow != null)
      {
        currentFlow.Terminate();
        currentFlow = null;
      }   
    }

    /// <summary>
    /// Example: a profile flow is running when an idle flow starts, so lastFlow holds the profile
    /// flow and the slot holds the idle flow. When the idle flow finishes, the slot empties, its
    /// handler runs, and then the profile flow is put back and restarted. Clearing lastFlow
    /// afterwards allows one restore per save.
    /// </summary>
    private void restoreFlow()
    {
      if (lastFlow != null)
      {
        currentFlow = lastFlow;
        currentFlow.Start(true);
        lastFlow = null;
      }
    }

    /// <summary>
    /// This is the shared completion for auth-style flows. The slot is emptied first, then the
    /// optional handler gets the AuthFlowInfo.
    /// </summary>
    private void handleAuthFlowComplete(AuthFlowInfo info, AuthFlow.Handler handler = null)
    {
      currentFlow = null;
      if (handler != null)
      {
        handler(info);
      }
    }
  }
}
