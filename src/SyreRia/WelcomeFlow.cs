/*
 * Decides on launch whether a session can be reused or the welcome popup must be shown, and keeps
 * the player at that popup until a log-in, registration or guest session succeeds. Cancels and
 * failures lead back to the welcome popup unless the flow was terminated. Only success, or reuse
 * of an open session, resolves.
 */
using UnityEngine;

namespace SyreRia
{
    public class WelcomeFlow : AuthFlow
    {
        public WelcomeFlow(Handler handler) : base(handler)
        {

        }

        public override void Start(bool restore)
        {
            // On a restore with a session already open, the handler is called at once with default
            // info.
            if(restore && GALROREL.I.Session.HasSession)
            {
                resolve();
            }
            else {
                checkSession();
            }
        }

        private void checkSession()
        {
            // Checked in order: pending token, cached token, open session. Only when none applies
            // is a new session counted and the welcome popup shown.
            if(GALROREL.I.Flo.HasPendingAuth)
            {
                Debug.Log("Pending auth session");

                info.SessionRestored = true;
                startSession(GALROREL.I.Flo.PendingAccessToken);
                GALROREL.I.Flo.ClearPendingAuth();
            }
            else if(GALROREL.I.Session.HasCachedSession)
            {
                Debug.Log("Cached session");

                info.SessionRestored = true;
                startSession(GALROREL.I.Session.AccessToken);
            }
            else if(GALROREL.I.Session.HasSession)
            {
                Debug.Log("Back From Background");

                info.SessionRestored = true;
                GALROREL.I.Analytics.SetUserDetails(false);
                GALROREL.I.Analytics.SessionStart(false);
                resolve();
            }
            else
            {
                info.SessionRestored = false;
                GALROREL.I.Analytics.SessionStart(true);
                showPopup();
            }
        }

        private void showPopup()
        {
            // Example: with PendingSessionExistsError set, the flag is cleared and flowCancelled
            // runs, which calls showPopup again; the flag is now false, so the welcome popup
            // appears.
            if (!GALROREL.I.Screens.PendingSessionExistsError)
            {
                GALROREL.I.Popups.ShowWelcomePopup(delegate (WelcomePopup.Result result) {
                    switch (result)
                    {
                        case WelcomePopup.Result.Login:
                            GALROREL.I.Analytics.TrackEvent("Login Tapped - Welcome");
                            showLogInPopup();
                            break;
                        case WelcomePopup.Result.Play:
                            GALROREL.I.Analytics.TrackEvent("Play Tapped - Welcome");
                            startAnonymousSession();
                            break;
                        case WelcomePopup.Result.Terms:
                            showTermsAndConditions();
                            break;
                    }
                });
            }
            else
            {
                GALROREL.I.Screens.PendingSessionExistsError = false;
                flowCancelled();
            }            
        }

        protected void startSession(string accessToken)
        {
            // Only the analytics run here; a failed reuse goes through flowFailed back to the
            // welcome popup.
            startExistingSession(accessToken, delegate (AuthResponse response) {
                if (response.IsSuccess)
                {
                    GALROREL.I.Analytics.SetUserDetails(false);
                    GALROREL.I.Analytics.SessionStart(false);
                }
            });
        }

        protected override void flowCancelled()
        {
            base.flowCancelled();

            // This is how closing the log-in or register popup brings the welcome popup back.
            if (!info.IsTerminated)
            {
                showPopup();
            }
        }

        protected override void flowFailed(BaseResponse response)
        {
            base.flowFailed(response);

            GALROREL.I.Popups.ShowErrorPopup(response.Error.Message, delegate (ErrorPopup.Result result) {
                showPopup();
            });
        }

        protected override void flowSuccess(BaseResponse response)
        {
            base.flowSuccess(response);
            resolve();
        }
    }
}
