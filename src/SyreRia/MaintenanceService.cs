namespace SyreRia
{
  /// <summary>
  /// Provides maintenance mode manipulations.
  /// </summary>
  public class MaintenanceService : AbstractGalrorelService
  {
    #region Enums
    public enum MaintenanceType
    {
      ConnectionLost,
    }
    #endregion
    
    
    #region Delegates

    /// <summary>
    /// A delegate used to subscribe to the <see cref="OnMaintenanceModeStart"/> event.
    /// </summary>
    public delegate void MaintenanceModeStartDelegate();
    
    /// <summary>
    /// A delegate that should be called after receiving health-check status from the server.
    /// </summary>
    private delegate void CheckHealthDelegate(BooleanResultResponse response);
    #endregion


    #region Private fields
    private MaintenanceType type;

    /// <summary>
    /// This class only ever sets this to true; clearing it is left to callers through the public
    /// setter.
    /// </summary>
    private bool sessionRestoredAfterMaintenance;
    #endregion


    #region Events

    /// <summary>
    /// An event occurring when a maintenance mode is ready to start.
    /// </summary>
    public event MaintenanceModeStartDelegate OnMaintenanceModeStart;
    
    #endregion
    
    
    #region Public properties
    /// <summary>
    /// Indicates whether the platform is in maintenance mode.
    /// </summary>
    /// <value>
    /// {True} if the platform is in maintenance mode, otherwise - {false].
    /// </value>
    public bool IsInMaintenanceMode { get; private set; }

    /// <summary>
    /// Indicates whether all GALROREL services and a session were successfully restored.
    /// </summary>
    /// <value>
    /// {True} if the services and a session has been restored, otherwise - {false}.
    /// </value>
    public bool SessionRestoredAfterMaintenance
    {
      get { return sessionRestoredAfterMaintenance; }
      set { sessionRestoredAfterMaintenance = value; }
    }
    #endregion


    #region Constructors
    public MaintenanceService()
    {
    }
    #endregion


    #region Public methods
    /// <summary>
    /// Initializes the services and subscribes to respective events.
    /// </summary>
    public override void Initialize()
    {
    }
    
    /// <summary>
    /// Starts the maintenance mode.
    /// </summary>
    public void Start(MaintenanceType type)
    {
      // Stored even when maintenance is already active. The new type then replaces the old one
      // without starting another check.
      this.type = type;

      if (!IsInMaintenanceMode)
      {
        startMaintenanceMode();
      }
    }

    /// <summary>
    /// Stops the maintenance mode
    /// </summary>
    public void Stop()
    {
      // Does nothing outside maintenance. This path always loads the game scene and never
      // reinitializes.
      if (IsInMaintenanceMode)
      {
        stopMaintenanceMode();
      }
    }
    #endregion


    #region Private methods
    /// <summary>
    /// Starts the maintenance mode.
    /// </summary>
    private void startMaintenanceMode()
    {
      GALROREL.I.Screens.LoadMaintenanceScene();
      // Set after the maintenance scene load begins and before listeners run, so listeners already
      // see maintenance mode as active.
      IsInMaintenanceMode = true;
      
      if (OnMaintenanceModeStart != null)
      {
        // Listeners stop their own work here, before the health check begins.
        OnMaintenanceModeStart();
      }

      // Only ConnectionLost starts health polling. Any other type stays in maintenance until Stop
      // is called.
      switch (type)
      {
        case MaintenanceType.ConnectionLost:
          checkConnection();
          break;
      }
    }

    /// <summary>
    /// Stops the maintenance mode.
    /// </summary>
    private void stopMaintenanceMode(bool reinitialize = false)
    {
      // Cleared before reinitialization or the scene load, so whatever runs next sees normal mode.
      IsInMaintenanceMode = false;

      if (reinitialize)
      {
        GALROREL.I.Initialize();
      }
      else
      {
        GALROREL.I.Screens.LoadGameScene();
      }
    }

    /// <summary>
    /// Checks API connection and server's status.
    /// </summary>
    private void checkConnection()
    {
      checkHealth((BooleanResultResponse response) =>
        {
          // Polling ends silently if maintenance was stopped while the request was in flight.
          if (!IsInMaintenanceMode)
          {
            return;
          }

          /// Resume a normal working mode if all is OK.
          /// Restart the health check otherwise.
          if (response.IsSuccess)
          {
            SessionRestoredAfterMaintenance = true;
            // Reinitializes everything when GALROREL had not finished initializing; otherwise it
            // only returns to the game scene.
            stopMaintenanceMode(!GALROREL.I.Initialized);
          }
          else
          {
            // The next check is issued as soon as a failed response arrives. Polling continues
            // until success or until maintenance is stopped.
            checkConnection();
          }
        });
    }

    /// <summary>
    /// Gets a server health status via ping.
    /// </summary>
    /// <param name="handler">
    /// A method that must be called after the response is received.
    /// </param>
    private void checkHealth(CheckHealthDelegate handler)
    {
      GALROREL.I.Connection.Call<BooleanResultResponse>(
        "/health/check",
        null,
        (BooleanResultResponse response) =>
        {
          if (handler != null)
          {
            handler(response);
          }
        },
        false);
    }
    #endregion
  }
}
