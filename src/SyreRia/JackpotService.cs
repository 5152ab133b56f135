namespace SyreRia
{
  /// <summary>
  /// The point of access for player-jackpot-related functionality.
  /// </summary>
  public class JackpotService : AbstractGalrorelService
  {
    #region Private fields
    /// <summary>
    /// The last successful info response. A failed response never replaces it.
    /// </summary>
    private JackpotInfoResponse jackpotInfoResponse;
    #endregion


    #region delegats
    public delegate void JackpotInfoLoadDelegate(JackpotInfoResponse response);

    public delegate void JackpotSpinDelegate(JackpotSpinResponse response);
    #endregion


    #region Public fields
    public JackpotInfoLoadDelegate OnJackpotInfoLoaded;

    public JackpotSpinDelegate OnJackpotSpinResult;
    #endregion


    #region Public properties
    public JackpotInfo JackpotInfo
    {
      // Null until a load has succeeded.
      get { return jackpotInfoResponse != null ? jackpotInfoResponse.Jackpot : null; }
    }
    #endregion


    #region Constructors
    public JackpotService()
    {
    }
    #endregion


    #region Public methods
    /// <summary>
    /// Attempts a spin. If result available it's handled by a specific event.
    /// </summary>
    /// <param name="game">a current game</param>
    /// <param name="handler">a method that will be performed after request finish</param>
    public void Spin(BaseGame game, JackpotSpinDelegate handler = null)
    {
      GALROREL.I.Connection.Call<JackpotSpinResponse>(
        "/client/jackpot/" + game.Id + "/spin",
        null,
        (JackpotSpinResponse response) =>
        {
          /// Update a client on success. Dispatch a result event.
          if (response.IsSuccess)
          {
            // The user is updated before listeners run, so OnJackpotSpinResult handlers see the
            // new client state.
            GALROREL.I.Session.UpdateUser(response.Client);

            if (OnJackpotSpinResult != null)
            {
              OnJackpotSpinResult(response);
            }
          }

          // handler receives failed responses too, while OnJackpotSpinResult only fires on
          // success.
          if (handler != null)
          {
            handler(response);
          }
        },
        true);
    }

    /// <summary>
    /// Attempts to get a jackpot info from a server.
    /// </summary>
    /// <param name="handler">a method that will be performed after request finish</param>
    /// <param name="reload">reload a jackpot info every time it's been requested</param>
    public void GetSettings(JackpotInfoLoadDelegate handler = null, bool reload = false)
    {
      // Served from the cache unless reload is requested or no load has succeeded yet.
      if (reload || jackpotInfoResponse == null)
      {
        GALROREL.I.Connection.Call<JackpotInfoResponse>(
          "/client/jackpot",
          null,
          (JackpotInfoResponse response) =>
          {
            if (response.IsSuccess)
            {
              jackpotInfoResponse = response;
            }

            if (response.IsSuccess && OnJackpotInfoLoaded != null)
            {
              OnJackpotInfoLoaded(response);
            }

            if (handler != null)
            {
              handler(response);
            }
          },
          true);
      }
      else if (handler != null)
      {
        // On the cached path the handler runs synchronously, before GetSettings returns.
        handler(jackpotInfoResponse);
      }
    }

    public void ScheduleJackpotLoading()
    {
    }
    #endregion
  }
}
