using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    /// <summary>
    /// The player's session: a guest session, one restored from an access token, login, register and logout, the
    /// token cache that a restart finds, and the idle timer that warns and then closes the session.
    /// </summary>
    public class SessionService : AbstractGalrorelService
    {
        #region Delegates
        public delegate void SessionStartDelegate(AuthResponse response);

        public delegate void SessionCompleteDelegate();

        public delegate void SessionRestoreDelegate(bool fromMaintenance);

        public delegate void AuthorizedDelegate(bool isNewSession);

        public delegate void SessionUpdateDelegate();
        #endregion

        #region Constants
        private const string AccessTokenKey = "session-access-token";
        private const string CachedAtKey = "session-cached-at";
        #endregion

        #region Private fields
        private User connectedAccount;
        private string accessToken;

        private string cachedAccessToken;
        private long cachedAt;
        private bool cachedSessionLoaded;

        private bool idleEnabled = true;
        private bool isInIdleMode;
        private float lastActivityTime;
        private Coroutine idleCoroutine;
        #endregion

        #region Events
        public event SessionStartDelegate OnSessionStart;

        public event SessionCompleteDelegate OnSessionComplete;

        public event SessionRestoreDelegate OnSessionRestore;

        public event AuthorizedDelegate OnAuthorized;

        public event SessionUpdateDelegate OnSessionUpdate;
        #endregion

        #region Public properties
        public User ConnectedAccount
        {
            get { return connectedAccount; }
        }

        /// <summary>
        /// The token of the live session, else the cached one.
        /// </summary>
        public string AccessToken
        {
            get { return HasSession ? accessToken : cachedAccessToken; }
        }

        public bool HasSession
        {
            get { return connectedAccount != null && !string.IsNullOrEmpty(accessToken); }
        }

        /// <summary>
        /// A token is cached and has not expired.
        /// </summary>
        public bool HasCachedSession
        {
            get
            {
                return !string.IsNullOrEmpty(cachedAccessToken) &&
                    (TokenExpireTime <= 0 || currentUnixTime() - cachedAt < TokenExpireTime);
            }
        }

        /// <summary>
        /// A cached token was found when the service started.
        /// </summary>
        public bool CachedSessionLoaded
        {
            get { return cachedSessionLoaded; }
        }

        public bool IdleEnabled
        {
            get { return idleEnabled && GALROREL.I.Configuration.IsIdleEnabled(); }
        }

        /// <summary>
        /// The idle warning has been raised and not yet answered.
        /// </summary>
        public bool IsInIdleMode
        {
            get { return isInIdleMode; }
        }
        #endregion

        #region Protected properties
        /// <summary>
        /// Seconds that a cached token stays usable; 0 keeps it until logout.
        /// </summary>
        protected virtual int TokenExpireTime
        {
            get { return 24 * 60 * 60; }
        }
        #endregion

        #region IGalrorelService
        public override void Initialize()
        {
            base.Initialize();

            if (!HasSession)
            {
                loadCachedSession();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Starts a guest session.
        /// </summary>
        public void StartSession(SessionStartDelegate handler = null)
        {
            GALROREL.I.Connection.Call<AuthResponse>("/client/auth/guest", null, (AuthResponse response) => {
                if (response.IsSuccess)
                {
                    setSession(response);
                }

                if (handler != null)
                {
                    handler(response);
                }

                if (response.IsSuccess)
                {
                    sessionStarted(response);
                }
            }, true);
        }

        /// <summary>
        /// Restores a session from an access token (the cached one, or the one the host app launched the game with).
        /// </summary>
        public void StartSession(string accessToken, SessionStartDelegate handler = null)
        {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query.Add("accessToken", accessToken);

            GALROREL.I.Connection.Call<AuthResponse>("/client/auth/token", query, (AuthResponse response) => {
                if (response.IsSuccess)
                {
                    setSession(response);
                }
                else if (accessToken == cachedAccessToken)
                {
                    clearCachedSession();
                }

                if (handler != null)
                {
                    handler(response);
                }

                if (response.IsSuccess)
                {
                    sessionStarted(response);
                    restoreSession();
                }
            }, true);
        }

        public void Login(string email, string password, SessionStartDelegate handler = null)
        {
            authorize("/client/auth/login", email, password, handler);
        }

        public void Register(string email, string password, SessionStartDelegate handler = null)
        {
            authorize("/client/auth/register", email, password, handler);
        }

        /// <summary>
        /// Closes the session on this device and forgets the cached token.
        /// </summary>
        public void Logout()
        {
            if (HasSession)
            {
                GALROREL.I.Analytics.SessionComplete();
            }

            stopIdleTimer();

            connectedAccount = null;
            accessToken = null;
            clearCachedSession();

            if (OnSessionComplete != null)
            {
                OnSessionComplete();
            }
        }

        public void UpdateConnectedUser(User user)
        {
            if (user != null)
            {
                connectedAccount = user;
            }
        }

        public void UpdateUser(UserUpdateInfo updateInfo)
        {
            if (connectedAccount != null && updateInfo != null)
            {
                connectedAccount.UpdateUser(updateInfo);
            }
        }

        /// <summary>
        /// Turns the idle timer on or off (while a payment, a survey or an ad takes the player's attention).
        /// </summary>
        public void SetIdleEnabled(bool value)
        {
            idleEnabled = value;
        }

        /// <summary>
        /// The player is active: the idle time starts again and the idle mode ends.
        /// </summary>
        public void UpdateSessionIdle()
        {
            isInIdleMode = false;
            resetIdleTime();
        }
        #endregion

        #region Private methods
        private void authorize(string path, string email, string password, SessionStartDelegate handler)
        {
            Dictionary<string, object> query = new Dictionary<string, object>();
            query.Add("email", email);
            query.Add("password", MD5.Hash(password));

            GALROREL.I.Connection.Call<AuthResponse>(path, query, (AuthResponse response) => {
                bool isNewSession = !HasSession;

                if (response.IsSuccess)
                {
                    setSession(response);
                }

                if (handler != null)
                {
                    handler(response);
                }

                if (response.IsSuccess)
                {
                    if (isNewSession)
                    {
                        sessionStarted(response);
                    }

                    if (OnAuthorized != null)
                    {
                        OnAuthorized(isNewSession);
                    }
                }
            }, true);
        }

        /// <summary>
        /// Raised after the caller's handler, which closes what its flow showed while the session started.
        /// </summary>
        private void sessionStarted(AuthResponse response)
        {
            if (OnSessionStart != null)
            {
                OnSessionStart(response);
            }
        }

        private void restoreSession()
        {
            bool fromMaintenance = GALROREL.I.Maintenance.SessionRestoredAfterMaintenance;
            GALROREL.I.Maintenance.SessionRestoredAfterMaintenance = false;

            if (OnSessionRestore != null)
            {
                OnSessionRestore(fromMaintenance);
            }
        }

        private void setSession(AuthResponse response)
        {
            connectedAccount = response.ConnectedAccount;
            accessToken = response.AccessToken;
            saveCachedSession();

            isInIdleMode = false;
            lastActivityTime = Time.time;
            startIdleTimer();
        }

        #region Token cache
        private void loadCachedSession()
        {
            PreferencesService prefs = GALROREL.I.Prefs;

            if (prefs.HasAllValues(AccessTokenKey, CachedAtKey))
            {
                cachedAccessToken = prefs.GetString(AccessTokenKey);
                long.TryParse(prefs.GetString(CachedAtKey), out cachedAt);
                cachedSessionLoaded = !string.IsNullOrEmpty(cachedAccessToken);
            }
        }

        private void saveCachedSession()
        {
            cachedAccessToken = accessToken;
            cachedAt = currentUnixTime();

            GALROREL.I.Prefs.SaveString(AccessTokenKey, cachedAccessToken);
            GALROREL.I.Prefs.SaveString(CachedAtKey, cachedAt.ToString());
        }

        private void clearCachedSession()
        {
            cachedAccessToken = null;
            cachedAt = 0;

            GALROREL.I.Prefs.RemoveValue(AccessTokenKey);
            GALROREL.I.Prefs.RemoveValue(CachedAtKey);
        }

        private long currentUnixTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        #endregion

        #region Idle timer
        private void startIdleTimer()
        {
            if (idleCoroutine == null)
            {
                idleCoroutine = GALROREL.I.StartCoroutine(idle());
            }
        }

        private void stopIdleTimer()
        {
            if (idleCoroutine != null)
            {
                GALROREL.I.StopCoroutine(idleCoroutine);
                idleCoroutine = null;
            }

            isInIdleMode = false;
        }

        private void resetIdleTime()
        {
            lastActivityTime = Time.time;

            if (OnSessionUpdate != null)
            {
                OnSessionUpdate();
            }
        }

        /// <summary>
        /// Each frame: a touch is activity; past the warning time the idle flow asks whether the player needs more
        /// time, past the close time the session is closed. The clock stands still while idle is off, settings are
        /// missing or maintenance runs.
        /// </summary>
        private IEnumerator idle()
        {
            while (true)
            {
                yield return null;

                Settings settings = GALROREL.I.Settings.Settings;

                if (!HasSession || settings == null || !IdleEnabled || GALROREL.I.Maintenance.IsInMaintenanceMode)
                {
                    lastActivityTime = Time.time;
                    continue;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    resetIdleTime();
                    continue;
                }

                float idleTime = Time.time - lastActivityTime;

                if (settings.IdleSessionCloseTime > 0 && idleTime >= settings.IdleSessionCloseTime)
                {
                    idleCoroutine = null;
                    GALROREL.I.Analytics.SetSessionEndSource("idle");
                    Logout();
                    yield break;
                }

                if (!isInIdleMode && settings.IdleWarningTime > 0 && idleTime >= settings.IdleWarningTime)
                {
                    isInIdleMode = true;
                    GALROREL.I.Flow.StartIdleFlow();
                }
            }
        }
        #endregion
        #endregion
    }
}
