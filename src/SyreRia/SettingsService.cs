namespace SyreRia
{
    /// <summary>
    /// The platform settings from the server, loaded once and kept until a forced reload.
    /// </summary>
    public class SettingsService : AbstractGalrorelService
    {
        #region Delegates
        public delegate void SettingsLoadDelegate(SettingsResponse response);
        #endregion

        #region Private fields
        private SettingsResponse settingsResponse;
        #endregion

        #region Public properties
        public Settings Settings
        {
            get { return settingsResponse != null ? settingsResponse.Settings : null; }
        }

        public NotificationSettings NotificationSettings
        {
            get { return settingsResponse != null ? settingsResponse.Notifications : null; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Loads the settings from the server, or hands back the loaded ones unless forceLoad is set.
        /// </summary>
        public void GetSettings(SettingsLoadDelegate handler = null, bool forceLoad = false)
        {
            if (forceLoad || settingsResponse == null)
            {
                GALROREL.I.Connection.Call<SettingsResponse>("/client/settings", null, (SettingsResponse response) => {
                    if (response.IsSuccess)
                    {
                        settingsResponse = response;
                    }

                    if (handler != null)
                    {
                        handler(response);
                    }
                }, true);
            }
            else if (handler != null)
            {
                handler(settingsResponse);
            }
        }
        #endregion
    }
}
