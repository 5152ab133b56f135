/*
 * Brings up a session without a welcome popup. It reuses a pending or cached access token or an
 * already open session, and otherwise starts an anonymous one. A failure shows the error and
 * starts an anonymous session again. A success resolves, after premium pass tokens are reset for a
 * new sweepstakes session.
 */
using UnityEngine;

namespace SyreRia
{
    public class PremiumWelcomeFlow : AuthFlow
    {
        public PremiumWelcomeFlow(Handler handler) : base(handler)
        {
            
        }

        public override void Start(bool restore)
        {
            checkSession();
        }

        private void checkSession()
        {
            Debug.Log("Start Premium WelcomeFlow");
            // Checked in order: pending token, cached token (only when
            // SessionRestoredAfterMaintenance is set), open session, then a new anonymous session.
            if (GALROREL.I.Flo.HasPendingAuth)
            {
                Debug.Log("Pending auth session");
                startSession(GALROREL.I.Flo.PendingAccessToken);
                // The pending token is cleared after being handed to startSession, so it is used
                // once.
                GALROREL.I.Flo.ClearPendingAuth();
            }
            else if (GALROREL.I.Session.HasCachedSession && GALROREL.I.Maintenance.SessionRestoredAfterMaintenance)
            {
                Debug.Log("Cached session");
                info.SessionRestored = true;
                startSession(GALROREL.I.Session.AccessToken);
            }
            else if (GALROREL.I.Session.HasSession)
            {
                Debug.Log("Back From Background");
                info.SessionRestored = true;
                GALROREL.I.Analytics.SetUserDetails(false);
                GALROREL.I.Analytics.SessionStart(false);
                resolve();
            }
            else
            {
                startSession();
            }
        }

        protected void startSession(string accessToken = null)
        {
            // A null or empty token means a new anonymous session, so SessionRestored is false.
            if (string.IsNullOrEmpty(accessToken))
            {
                info.SessionRestored = false;

                startAnonymousSession(delegate (AuthResponse response)
                {
                    if (response.IsSuccess)
                    {
                        GALROREL.I.Analytics.SetUserDetails(false);
                        GALROREL.I.Analytics.SessionStart(false);
                    }
                    else
                    {
                        startSession();
                    }
                });
            }
            else
            {
                info.SessionRestored = true;

                startExistingSession(accessToken, delegate (AuthResponse response)
                {
                    if (response.IsSuccess)
                    {
                        GALROREL.I.Analytics.SetUserDetails(false);
                        GALROREL.I.Analytics.SessionStart(false);
                    }
                    else
                    {
                        startSession();
                    }                    
                });
            }
        }

        protected override void flowFailed(BaseResponse response)
        {
            base.flowFailed(response);

            GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate (ErrorPopup.Result result) {
                startSession();
            });
        }

        protected override void flowSuccess(BaseResponse response)
        {
            base.flowSuccess(response);

            // Example: a new sweepstakes session waits for ResetTokens before resolving, while a
            // reused session or a non-sweepstakes game resolves at once.
            if (info.SessionRestored || !GALROREL.I.Games.IsSweepstakes)
            {
                resolve();
            }
            else
            {
                GALROREL.I.PremiumPass.ResetTokens(delegate (PremiumPassGameResponse premiumPassGameResponse) {
                    resolve();
                });
            }
        }
    }
}
