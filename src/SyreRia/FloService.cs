/*
 * Builds per-terminal server URLs and sends GET or POST HTTP requests through BestHTTP, parsing
 * each JSON reply into a response object that always reaches the caller's handler, with a fallback
 * object on failure. Location info (venue, table, terminal name) comes either from fixed store or
 * demo values or from three concurrent requests joined by completion flags, with a copy kept in
 * prefs for use when the venue lookup fails. Leaving the app works in two phases: navigate or
 * navigateToGame records the target and turns off single-app mode, then handleGuidedModeExit
 * builds a custom-scheme URL carrying session info, logs the session out and opens the URL.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using Newtonsoft.Json;

namespace SyreRia
{
  public class FloService : AbstractGalrorelService
  {
    public delegate void FloInfoLoadDelegate(FloInfo info);
    public delegate void FlightInfoLoadDelegate(FlightInfoResponse response);
    public delegate void VenueInfoLoadDelegate(VenueInfoResponse response);
    public delegate void DeviceInfoLoadDelegate(DeviceInfoResponse response);
    public delegate void TerminalInfoLoadDelegate(TerminalInfoResponse response);
    public delegate void GalrorelGamesLoadDelegate(GalrorelGamesResponse response);
    public delegate void FloRedeemItemDelegate(FloRedeemInfo redeemInfo);
    public delegate void SitePrizeInfoLoadDelegate(bool success);

    public delegate void ServerCallResponseDelegate(CallServerResponse response);

    public delegate void RequestDelegate<T>(T response);

    /// <summary>
    /// ServerUrl indexes this map with Terminal, so a Terminal value that is not a key here throws
    /// KeyNotFoundException. Each base URL ends in a slash, so the suffixes in ApiUrl, PapiUrl and
    /// MediaUrl append directly.
    /// </summary>
    public static readonly Dictionary<string, string> Terminals = new Dictionary<string, string>() {
      { "Default", "http://webapp.example/" },
      { "Games", "http://games.example/" },
      { "PHL F", "http://server-phl-f.example/" },
      { "EWR C1", "http://server-ewr-c1.example/" },
      { "EWR C2", "http://server-ewr-c2.example/" },
      { "EWR C3", "http://server-ewr-c3.example/" },
      { "JFK T2", "http://server-jfk-t2.example/" },
      { "JFK T5", "http://server-jfk-t5.example/" },
      { "LGA C", "http://server-lga-c.example/" },
      { "LGA D", "http://server-lga-d.example/" },
      { "MSP 1", "http://server-msp-1.example/" },
      { "MSP 5", "http://server-msp-5.example/" },
      { "DCA", "http://server-dca.example/" },
      { "YYZ T1", "http://server-yyz-t1.example/" },
      { "YYZ T3", "http://server-yyz-t3.example/" },
      { "DEV 04", "http://server-dev-04.example/" },
    };

    private const string CONCIERGE_APP = "galrorel";
    /// <summary>
    /// Used only by parseResponse, which applies the private-state contract resolver and skips null
    /// JSON values when reading replies; cacheFloInfo and loadFloInfoFromCache use default settings
    /// instead.
    /// </summary>
    private JsonSerializerSettings serializerSettings;
    /// <summary>
    /// Replaced by each load path, so Info returns the most recent load's result and stays null
    /// until one has run.
    /// </summary>
    private FloInfo info;
    private TerminalInfoResponse terminalInfo;
    private string terminal;
    /// <summary>
    /// App id waiting for the guided mode exit event; -1 means none, and handleGuidedModeExit acts
    /// only when the value is zero or more.
    /// </summary>
    private int pendingNavigation = -1;
    /// <summary>
    /// Game waiting for the guided mode exit event; null means none. A pending app id is handled
    /// first when both are set.
    /// </summary>
    private GalrorelGame pendingGameNavigation;
    /// <summary>
    /// Counts consecutive checkApplicationSwitched runs that took under 2 real seconds; any slower
    /// run resets it to 0.
    /// </summary>
    private int numTimesCheckAppSwitched;

    private string pendingAccessToken;
    /// <summary>
    /// These three flags join the concurrent requests in loadAirportFloInfo: each callback sets its
    /// own flag, and checkFloInfoLoaded finishes only when all three are true.
    /// </summary>
    private bool venueInfoLoaded;
    private bool deviceInfoLoaded;
    private bool terminalInfoLoaded;
    private float appSwitchTime;

    public FloService() : base()
    {
      serializerSettings = new JsonSerializerSettings();
      serializerSettings.ContractResolver = new IncludePrivateStateContractResolver();
      serializerSettings.NullValueHandling = NullValueHandling.Ignore;
    }

    public string Terminal
    {
      get { return terminal; }
      set { terminal = value; }
    }

    public string ServerUrl
    {
      // Throws if Terminal is null or missing from Terminals. Initialize sets "Default" when the
      // configured name is empty, so calls made after Initialize have a non-empty key.
      get { return Terminals[Terminal]; }
    }

    public string ApiUrl
    {
      get { return ServerUrl + "galrorel-web-service/services/refData"; }
    }

    public string PapiUrl
    {
      get { return ServerUrl + "papi/order"; }
    }

    public string MediaUrl
    {
      // The {0} is filled by the caller with string.Format; for example, id 12 gives the server
      // base URL followed by images/media/media_12.jpg.
      get { return ServerUrl + "images/media/media_{0}.jpg"; }
    }

    public FloInfo Info
    {
      get { return info; }
    }

    public bool HasPendingAuth
    {
      get { return !string.IsNullOrEmpty(pendingAccessToken); }
    }

    public bool IsCanadianTerminal
    {
      get{
        // Reads Info.TerminalName directly, so this throws while info is null (before any load) or
        // when TerminalName is null. The store and demo values do not start with "YYZ", so those
        // paths give false.
        return Info.TerminalName.StartsWith("YYZ");
      }
    }
    public string PendingAccessToken
    {
      get { return pendingAccessToken; }
    }

    public string ApiSecret
    {
      get
      {
        // Empty until a terminal-props reply has been stored. After that it is whatever key that
        // reply carries, which may be null when the reply was built from the "{}" fallback.
        if (terminalInfo != null)
        {
          return terminalInfo.GameApiKey;
        }
        return string.Empty;
      }
    }

    public override void Initialize()
    {
      base.Initialize();

      Terminal = GALROREL.I.Configuration.GetTerminalName();

      if (string.IsNullOrEmpty(Terminal))
      {
        Terminal = "Default";
      }
    }

    public void SetPendingAuth(string token)
    {
      // The token is stored before the check, so passing null or empty also clears an earlier
      // token. A non-empty token starts the welcome flow on the current screen; otherwise the app
      // is recorded in analytics as a fresh entry with a new session.
      pendingAccessToken = token;

      if (HasPendingAuth)
      {
        GALROREL.I.Screens.CurrentScreen.StartWelcomeFlow();
      }
      else
      {
        Debug.Log("No Pending Token");
        GALROREL.I.Analytics.EnteredAppFresh(true);
        GALROREL.I.Analytics.SetUserDetails(false);
        GALROREL.I.Analytics.SessionStart(true);
      }
    }

    public void ClearPendingAuth()
    {
      pendingAccessToken = null;
    }

    public void LoadInfo(FloInfoLoadDelegate handler)
    {
      // Both branches build fixed values and call the handler before this method returns; no
      // request is sent.
      if (GALROREL.I.Configuration.IsDemoEnabled())
      {
        loadDemoFloInfo(handler);
      }else
      {
        loadAndroidFloInfo(handler);
      }
    }

    public void LoadFlightInfo(string flightId, FlightInfoLoadDelegate handler = null)
    {
      // The four-argument call resolves to the GET overload, because a lambda in fourth position
      // fits only its handler parameter. The flight id is joined to the path without escaping.
      Call<FlightInfoResponse>(ApiUrl + "/getFlights/" + flightId, null, null, (response) => {
        if (handler != null) handler(response);
      });
    }

    public void LoadTerminalProps(TerminalInfoLoadDelegate handler = null)
    {
      // Uses ServerUrl directly, not ApiUrl, so this path sits beside the refData service rather
      // than under it.
      Call<TerminalInfoResponse>(ServerUrl + "flo-web-service/getTerminalProps", null, null, (response) =>
      {
        if (handler != null)
        {
          handler(response);
        }
      });
    }

    public void Redeem(string galrorelItemId, RewardClaim claim, FloRedeemItemDelegate handler)
    {
      // On success the redeem info takes the order id, the check id (null turned into empty), the
      // check number and the claim id. On failure it is a default object with Error set. The
      // handler is invoked without a null check in both branches.
      GALROREL.I.Foods.RedeemItem(galrorelItemId, (success, info) => {
        if(success)
        {
          FloRedeemInfo redeemInfo = new FloRedeemInfo(info.OrderId.ToString(), string.IsNullOrEmpty(info.CheckId) ? string.Empty : info.CheckId, info.CheckNumber.ToString(),
            claim.Id);
          handler(redeemInfo);
        }
        else
        {
          FloRedeemInfo redeemInfo = new FloRedeemInfo();
          redeemInfo.Error = true;
          handler(redeemInfo);
        }
      });

    }


    public void GetVenueGames(GalrorelGamesLoadDelegate handler)
    {
      // Goes through GALROREL.I.Connection with a relative path, not through this class's Call.
      GALROREL.I.Connection.Call<GalrorelGamesResponse>("/client/venue/games", null, (response) => {
        if(handler != null)
        {
          handler(response);
        }
      }, true);
    }

    public void CheckOnSitePrizeAvailable(int itemId, SitePrizeInfoLoadDelegate handler)
    {
      // Two chained lookups: the reward by id, then the food item named by the reward. The handler
      // gets true only when the item reply is both Active and Success; a failed reward lookup
      // gives false.
      GALROREL.I.Rewards.LoadReward(itemId, (rewardResponse) => {

        if (rewardResponse.IsSuccess)
        {
          GALROREL.I.Foods.LoadFoodItem(rewardResponse.GalrorelItemId, (response) => {
            if (handler != null)
            {
              handler(response.Active && response.Success);
            }

          });
        }
        else if(handler != null)
        {
          handler(false);
        }


      });
    }
    
    private void loadAirportFloInfo(FloInfoLoadDelegate handler)
    {
      // Resetting info and all three flags before the requests start keeps results from an earlier
      // load from satisfying the join. The replies may arrive in any order; whichever arrives last
      // is the one whose checkFloInfoLoaded call passes the flag test.
      info = new FloInfo();
      venueInfoLoaded = false;
      deviceInfoLoaded = false;
      terminalInfoLoaded = false;

      loadVenueInfo((response) => {
        // A null or unsuccessful reply writes the "NOT_LOADED" marker, which checkFloInfoLoaded
        // tests to decide on restoring from cache and on sending the user home.
        info.VenueId = response != null && response.Success ? response.Id : "NOT_LOADED";
        info.VenueName = response != null && response.Success ? response.Name : "NOT_LOADED";
        info.TerminalName = response != null && response.Success ? response.Terminal : "NOT_LOADED";

        venueInfoLoaded = true;
        checkFloInfoLoaded(handler);
      });

      loadDeviceInfo((response) => {

        info.TableNumber = response != null && response.Success ? response.TableNumber : "NOT_LOADED";

        deviceInfoLoaded = true;
        checkFloInfoLoaded(handler);
      });


      LoadTerminalProps((response) => {

        // Stored even when the reply failed, so ApiSecret then reads from the fallback object.
        terminalInfo = response;

        terminalInfoLoaded = true;
        checkFloInfoLoaded(handler);
      });
    }

    private void loadIosFloInfo(FloInfoLoadDelegate handler)
    {
      info = new FloInfo("0", "IOS", "STORE", "STORE");

      if (handler != null)
      {
        handler(info);
      }
    }

    private void loadAndroidFloInfo(FloInfoLoadDelegate handler)
    {
      info = new FloInfo("0", "ANDROID", "STORE", "STORE");

      if (handler != null)
      {
        handler(info);
      }
    }

    private void loadEditorFloInfo(FloInfoLoadDelegate handler)
    {
      info = new FloInfo("NOT_LOADED", "NOT_LOADED", "NOT_LOADED", "NOT_LOADED");

      if (handler != null)
      {
        handler(info);
      }
    }

    private void loadDemoFloInfo(FloInfoLoadDelegate handler)
    {
      info = new FloInfo("0", "DEMO", "DEMO", "DEMO");

      if (handler != null)
      {
        handler(info);
      }
    }


    private void loadVenueInfo(VenueInfoLoadDelegate handler)
    {
      // The device serial is joined to the path without escaping.
      Call<VenueInfoResponse>(ApiUrl + "/getVenueInfo/" + GALROREL.I.Platform.AppInfo.DeviceSerial, null, null, (response) => {
        if (handler != null)
        {
          handler(response);
        }
      });
    }

    private void loadDeviceInfo(DeviceInfoLoadDelegate handler)
    {
      Call<DeviceInfoResponse>(ApiUrl + "/getDeviceData/" + GALROREL.I.Platform.AppInfo.DeviceSerial, null, null, (response) => {
        if (handler != null)
        {
          handler(response);
        }
      });
    }
    

    public void CallServer(ServerCallResponseDelegate handler)
    {
      // Sends a GET to the papi callServer path, identifying the device through the X_REST_UID
      // header together with the username and password headers.
      Dictionary<string, string> headers = new Dictionary<string, string>();

      headers["X_REST_UID"] = GALROREL.I.Platform.AppInfo.DeviceSerial;
      headers["X_REST_USERNAME"] = "<REST_USERNAME>";
      headers["X_REST_PASSWORD"] = "<REST_PASSWORD>";

      GALROREL.I.Flo.Call<CallServerResponse>(GALROREL.I.Flo.PapiUrl + "/callServer", null, headers, (response) => {
        if (handler != null)
        {
          handler(response);
        }
      });
    }

    public void OpenGame(GalrorelGame game)
    {
      navigateToGame(game);
    }

    public void NavigateHome(bool confirm = true)
    {
      // Navigation home is ignored while a transaction flow is running; the other Navigate methods
      // do not check this.
      if (GALROREL.I.Flow.IsTransactionFlow)
      {
        return;
      }

      if (confirm)
      {
        confirmAndNavigate((int)AppHomes.HOME);
      }
      else
      {
        navigate((int)AppHomes.HOME);
      }
    }

    public void NavigateInternet(bool confirm = true)
    {
      if (confirm)
      {
        confirmAndNavigate((int)AppHomes.INTERNET);
      }
      else
      {
        navigate((int)AppHomes.INTERNET);
      }
    }

    public void NavigateFlight(bool confirm = true)
    {
      if (confirm)
      {
        confirmAndNavigate((int)AppHomes.FLIGHT);
      }
      else
      {
        navigate((int)AppHomes.FLIGHT);
      }
    }

    public void NavigateAssistance(bool confirm = true)
    {
      if (confirm)
      {
        confirmAndNavigate((int)AppHomes.ASSISTANCE);
      }
      else
      {
        navigate((int)AppHomes.ASSISTANCE);
      }
    }

    public void NavigateFood(bool confirm = true)
    {
      // A running or started jackpot blocks the move. With the food service available and a
      // session open, food is shown inside the app, hiding the rewards center first. Otherwise the
      // app leaves for the external food home, and confirm only matters in this fallback.
      if (isPlayingJackpot())
      {
        return;
      }

      if (GALROREL.I.Foods.IsServiceAvailable && GALROREL.I.Session.HasSession)
      {
        if (GALROREL.I.Popups.IsRewardsCenterShown)
        {
          GALROREL.I.Popups.Hide(true);
        }
        GALROREL.I.Foods.ShowFoods();
      }
      else if (confirm)
      {
        confirmAndNavigate((int)AppHomes.FOOD);
      }
      else
      {
        navigate((int)AppHomes.FOOD);
      }

    }

    public void NavigateDrinks(bool confirm = true)
    {
      // Same order as NavigateFood: jackpot check first, then in-app drinks, then the external
      // drink home.
      if (isPlayingJackpot())
      {
        return;
      }

      if (GALROREL.I.Foods.IsServiceAvailable && GALROREL.I.Session.HasSession)
      {
        if (GALROREL.I.Popups.IsRewardsCenterShown)
        {
          GALROREL.I.Popups.Hide(true);
        }

        GALROREL.I.Foods.ShowDrinks();
      }
      else if (confirm)
      {
        confirmAndNavigate((int)AppHomes.DRINK);
      }
      else
      {
        navigate((int)AppHomes.DRINK);
      }
    }

    public void NavigateCheck(bool confirm = true)
    {
      // Same order again; the in-app view is the check, and the external fallback is the pay home.
      if (isPlayingJackpot())
      {
        return;
      }

      if (GALROREL.I.Foods.IsServiceAvailable && GALROREL.I.Session.HasSession)
      {
        if (GALROREL.I.Popups.IsRewardsCenterShown)
        {
          GALROREL.I.Popups.Hide(true);
        }

        GALROREL.I.Foods.ShowCheck();
      }
      else if (confirm)
      {
        confirmAndNavigate((int)AppHomes.PAY);
      }
      else
      {
        navigate((int)AppHomes.PAY);
      }
    }

    private void confirmAndNavigate(int id)
    {
      // Only a Success result navigates; Cancel, and any other result, leave the app where it is.
      GALROREL.I.Flow.StartNavigationConfirmFlow((result) => {
        switch (result)
        {
          case NavigationConfirmFlow.Result.Success:
            navigate(id);
            break;

          case NavigationConfirmFlow.Result.Cancel:
            break;
        }
      });
    }



    private void checkFloInfoLoaded(FloInfoLoadDelegate handler)
    {
      // Returns early until the last of the three requests has reported in.
      if (!venueInfoLoaded || !deviceInfoLoaded || !terminalInfoLoaded)
      {
        return;
      }

      // The cache must be read before cacheFloInfo runs; otherwise the marker values would
      // overwrite a good stored location before it could be used.
      if (info.VenueId == "NOT_LOADED" && hasCachedFloInfo())
      {
        loadFloInfoFromCache(info);
      }

      // Runs on every completed load, so the cache holds fresh values when the venue loaded and
      // the restored or marker values when it did not.
      cacheFloInfo(info);

      if (GALROREL.I.Session.CachedSessionLoaded)
      {
        GALROREL.I.Analytics.TrackEvent("Load Cached Session");
      }

      // Checked after the cache restore, so a cached location prevents this. NavigateHome is
      // called with its default confirm, which asks the user first; the handler is still invoked
      // afterwards.
      if (info.VenueId == "NOT_LOADED" && !GALROREL.I.Configuration.IsDemoEnabled())
      {
        GALROREL.I.Analytics.TrackEvent("Location Not Loaded");

        NavigateHome();
      }

      if (handler != null)
      {
        handler(info);
      }
    }

    private void cacheFloInfo(FloInfo info)
    {
      string json = JsonConvert.SerializeObject(info);
      GALROREL.I.Prefs.SaveString("galrorel-floinfo-key", json);
    }

    private bool hasCachedFloInfo()
    {
      return !string.IsNullOrEmpty(GALROREL.I.Prefs.GetString("galrorel-floinfo-key", string.Empty));
    }

    private bool isPlayingJackpot()
    {
      JackpotGameController jackpotGame = GALROREL.I.Screens.CurrentScreen.Jackpot;

      // A screen without a jackpot controller counts as not playing; either the active or the
      // started flag blocks navigation.
      return jackpotGame != null && (jackpotGame.IsGameActive || jackpotGame.IsGameStarted);
    }

    private void loadFloInfoFromCache(FloInfo floInfo)
    {
      // Any cached fields that were themselves saved as "NOT_LOADED" are copied across unchanged.
      string json = GALROREL.I.Prefs.GetString("galrorel-floinfo-key", string.Empty);

      FloInfo cachedInfo = JsonConvert.DeserializeObject<FloInfo>(json);

      if(cachedInfo == null)
      {
        return;
      }

      // Copies all four fields together, and only while the venue id is still the marker, so a
      // loaded venue is never mixed with cached table or terminal values.
      if (floInfo.VenueId == "NOT_LOADED")
      {
        floInfo.VenueId = cachedInfo.VenueId;
        floInfo.VenueName = cachedInfo.VenueName;
        floInfo.TableNumber = cachedInfo.TableNumber;
        floInfo.TerminalName = cachedInfo.TerminalName;
      }
    }

    protected virtual void navigate(int id)
    {
      // Only records the target and disables single-app mode; the URL is opened later by
      // handleGuidedModeExit when the platform raises OnGuidedModeExit.
      GALROREL.I.Platform.OnGuidedModeExit += handleGuidedModeExit;
      pendingNavigation = id;
      GALROREL.I.Platform.SetSingleAppModeEnabled(false);
    }

    protected virtual void navigateToGame(GalrorelGame game)
    {
      GALROREL.I.Platform.OnGuidedModeExit += handleGuidedModeExit;
      pendingGameNavigation = game;
      GALROREL.I.Platform.SetSingleAppModeEnabled(false);
    }

    protected virtual void handleGuidedModeExit(GuidedModeInfo info)
    {
      // Unsubscribing first makes each exit event serve the single request that subscribed.
      GALROREL.I.Platform.OnGuidedModeExit -= handleGuidedModeExit;

      if (pendingNavigation >= 0)
      {
        string gameCode = string.Empty;
        string gameSubCode = string.Empty;

        if (GALROREL.I.Games.CurrentGame != null)
        {
          gameCode = GALROREL.I.Games.CurrentGame.GalrorelCode;
          gameSubCode = GALROREL.I.Games.CurrentGame.GalrorelSubCode;
        }

        string url = string.Format("galrorel://app/{0}?", pendingNavigation);

        
        url += "gameCode=" + WWW.EscapeURL(gameCode);
        url += "&gameSubCode=" + WWW.EscapeURL(gameSubCode);
        
        // The session info is read here, before the Logout below, so the URL still carries the
        // access token of the session that is being ended.
        url += "&" + getSessionInfo();

        Debug.Log("Opening URL for app " + pendingNavigation);
        pendingNavigation = -1;
        GALROREL.I.Session.Logout();
        GALROREL.I.StartCoroutine(openUrl(url));
      }
      else if (pendingGameNavigation != null)
      {
        // The game's code is used as the URL scheme and its subcode as the host, and the session
        // info follows the "?" directly.
        string url = string.Format("{0}://{1}?", pendingGameNavigation.GalrorelCode, pendingGameNavigation.GalrorelSubCode);
        url += getSessionInfo();

        Debug.Log("Opening URL for game " + pendingGameNavigation.GalrorelCode);
        pendingGameNavigation = null;
        GALROREL.I.Session.Logout();
        GALROREL.I.StartCoroutine(openUrl(url));
      }

      // Runs after every exit event, even when nothing was pending.
      GALROREL.I.StartCoroutine(checkApplicationSwitched());
    }

    private string getSessionInfo()
    {
      StringBuilder builder = new StringBuilder();
      string accessToken = GALROREL.I.Session.AccessToken;
      // Without a session the id is -1, and the greater-than-zero test below then leaves clientId
      // out.
      long passengerId = GALROREL.I.Session.HasSession ? GALROREL.I.Session.ConnectedAccount.Id : -1;
      string lang = GALROREL.I.Platform.AppInfo.Lang;
      string flight = GALROREL.I.Platform.AppInfo.Flight;
      string deviceSerial = GALROREL.I.Platform.AppInfo.DeviceSerial;


      if (!string.IsNullOrEmpty(accessToken))
      {
        builder.Append("accessToken=" + WWW.EscapeURL(accessToken));
      }

      if (!string.IsNullOrEmpty(lang))
      {
        builder.Append("&lang=" + WWW.EscapeURL(lang));
      }

      if (!string.IsNullOrEmpty(flight))
      {
        builder.Append("&flight=" + WWW.EscapeURL(flight));
      }

      if (!string.IsNullOrEmpty(deviceSerial))
      {
        builder.Append("&deviceSerial=" + WWW.EscapeURL(deviceSerial));
      }

      if (passengerId > 0)
      {
        builder.Append("&clientId=" + WWW.EscapeURL(passengerId.ToString()));
      }

      return builder.ToString();
    }

    protected IEnumerator openUrl(string url)
    {
      // The short WaitForSeconds delay is in scaled game time, so the URL opens on a later frame
      // rather than inside the event callback.
      yield return new WaitForSeconds(0.1f);
      Application.OpenURL(url);
    }

    protected IEnumerator restoreSession()
    {
      AppOpenInfo info = GALROREL.I.Platform.AppInfo;

      // The current access token is placed into the platform app info, which after a 2-second wait
      // is serialized to JSON and passed to HandlePlatformOpenUrl.
      info.AccessToken = GALROREL.I.Session.AccessToken;

      yield return new WaitForSeconds(2);

      GALROREL.I.Platform.HandlePlatformOpenUrl(JsonConvert.SerializeObject(info));
    }

    protected IEnumerator checkApplicationSwitched()
    {
      appSwitchTime = Time.realtimeSinceStartup;

      // The wait is one second of scaled time but is measured against real time: under 2 real
      // seconds logs the pause state and try count, then increments the count; anything longer
      // resets it to 0.
      yield return new WaitForSeconds(1);

      if (Time.realtimeSinceStartup - appSwitchTime < 2)
      {
        GALROREL.I.Analytics.TrackEvent("Single App Mode", "success", GALROREL.I.Application.IsAppPaused, "num_tries", numTimesCheckAppSwitched);
        numTimesCheckAppSwitched++;
      }
      else
      {
        numTimesCheckAppSwitched = 0;
      }
    }


    public void Call<T>(string path, Dictionary<string, object> query = null, Dictionary<string, string> headers = null,
      RequestDelegate<T> handler = null) where T : BaseFloResponse
    {
      // Any query already in path is replaced by the one built from query.
      path = getCallUrl(path, query);

      BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(path), HTTPMethods.Get);

      if (headers != null)
      {
        foreach (string key in headers.Keys)
        {
          request.AddHeader(key, headers[key]);
        }        
      }

      request.AddHeader("Content-Type", "application/json");


      if (handler != null)
      {
        OnRequestFinishedDelegate dlg = null;
        // The callback removes itself before parsing, so the handler runs once per request. With
        // no handler, the request is still sent and its reply is ignored.
        dlg = (req, resp) => {

          req.Callback -= dlg;

          T parsedResponse = parseResponse<T>(req, resp);

          handler.Invoke(parsedResponse);
        };

        request.Callback += dlg;

      }

      request.Send();


      Debug.Log("FLO: CALLING SERVER " + path);
    }

    /// <summary>
    /// Posting with form fields and with postData adds both: fields go through AddField and
    /// postData is serialized to JSON and set as the UTF-8 RawData body.
    /// </summary>
    public void Call<T>(string path, object postData, Dictionary<string, string> fields = null, 
      Dictionary<string, object> query = null, Dictionary<string, string> headers = null, RequestDelegate<T> handler = null) where T : BaseFloResponse
    {
      path = getCallUrl(path, query);

      BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(path), HTTPMethods.Post);

      if (headers != null)
      {
        foreach (string key in headers.Keys)
        {
          request.AddHeader(key, headers[key]);
        }
      }

      if (fields != null)
      {
        foreach (string key in fields.Keys)
        {
          request.AddField(key, fields[key]);
        }
      }

      request.AddHeader("Content-Type", "application/json");

      if (postData != null)
      {
        string postText = JsonConvert.SerializeObject(postData);
        byte[] rawData = System.Text.Encoding.UTF8.GetBytes(postText);

        request.RawData = rawData;

        Debug.Log("FLO: PostData: " + postText);
      }

      if (handler != null)
      {
        OnRequestFinishedDelegate dlg = null;
        dlg = (req, resp) => {

          req.Callback -= dlg;

          T parsedResponse = parseResponse<T>(req, resp);

          handler.Invoke(parsedResponse);
        };

        request.Callback += dlg;

      }

      request.Send();

      Debug.Log("FLO: CALLING SERVER " + path);
    }

    private string getCallUrl(string path, Dictionary<string, object> query)
    {
      string url = path;

      if (query == null)
      {
        // A null query becomes an empty dictionary, so UrlUtil always receives a dictionary and
        // the builder's Query is always overwritten.
        query = new Dictionary<string, object>();
      }

      UriBuilder builder = new UriBuilder(url);
      builder.Query = UrlUtil.GetQueryString(query);

      return builder.ToString();
    }

    private T parseResponse<T>(HTTPRequest request, HTTPResponse response) where T : BaseFloResponse
    {
      // A missing response yields null text, so nothing is logged and the else branch builds the
      // fallback object.
      string responseRaw = response != null ? response.DataAsText : null;

      T parsedResponse = null;

      if (!string.IsNullOrEmpty(responseRaw))
      {
        Debug.Log("FLO: SERVER RESPONSE {" + request.Uri.AbsoluteUri + "} \n" + responseRaw);
      }

      if (response != null && response.IsSuccess)
      {
        // A success status whose body does not deserialize lands in the catch block, which builds
        // an object from "{}" and tracks a deserialize_error event. Callers then judge failure
        // from the object's own fields, as loadAirportFloInfo does with Success.
        try
        {
          parsedResponse = JsonConvert.DeserializeObject<T>(responseRaw, serializerSettings);
        }
        catch (Exception)
        {
          parsedResponse = JsonConvert.DeserializeObject<T>("{}", serializerSettings);
          GALROREL.I.Analytics.TrackEvent("Flo Call Failed", "type", "deserialize_error", "success", false, "url", request.Uri.ToString(), "query", request.Uri.Query);
        }

      }
      else
      {
        // A missing response or a failed status gives the same "{}" fallback object, tracked under
        // its own failure type with the request URL and query.
        parsedResponse = JsonConvert.DeserializeObject<T>("{}", serializerSettings);
        GALROREL.I.Analytics.TrackEvent("Flo Call Failed", "type", "response_null_success_false", "success", false, "url", request.Uri.ToString(), "query", request.Uri.Query);
      }

      return parsedResponse;
    }

  }
}
