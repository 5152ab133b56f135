/*
 * Account service variant that takes its token and reward-point balances from the premium pass
 * game info and, when tokens run short, offers a dialog to get more.
 */
using UnityEngine;

namespace SyreRia
{
    public class PremiumAccountService : AccountService
    {
        
        public PremiumAccountService()
        {
            Debug.Log("PREMIUM ACCOUNT");
        }

        public override void SyncBalance(BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
        {
            UserPremiumPassGameInfo ppGameInfo = GALROREL.I.Games.PremiumPassGameInfo;
            // Without premium pass info the balances stay unchanged and no change is dispatched.
            if (ppGameInfo == null) return;
            
            currentRewardPoints = GALROREL.I.Games.PremiumPassGameInfo.Points;
            currentTokens = GALROREL.I.Games.PremiumPassGameInfo.Tokens;

            dispatchBalanceChange(Currency.NONE, -1f);
            updateToolbar(visual, time);
        }

        public override bool CheckEnoughTokens(int required)
        {
            // Example: required 10 with 4 tokens gives 6 missing. The popup shows 6, and false is
            // returned at once, before the user answers.
            int missingCount = required - CurrentTokens;
           
            if (missingCount > 0)
            {
                string message = "more Tokens!";
 
                GALROREL.I.Popups.ShowNotEnoughPopup(missingCount, result =>
                {
                    if (result == NotEnoughPopup.Result.Ok)
                    {
                        GALROREL.I.Screens.CurrentScreen.ShowGetMoreTokensDialog(true);
                    }
                }, message, string.Empty);
     
                return false;
            }
            return true;
        }
    }
}
