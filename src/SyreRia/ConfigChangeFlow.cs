/*
 * Shows a config-change popup with the URL configs, terminals, password, client version and
 * optional current info given at construction. It maps the popup's answer onto this flow's
 * two-value Result. Start only opens the popup, Terminate does nothing, and the outcome reaches
 * the caller later through the optional handler.
 */
namespace SyreRia
{
	using System.Collections.Generic;

	public class ConfigChangeFlow : AbstractFlow
	{
		public delegate void Handler( Result result, bool save, ConfigInfo info );

		public enum Result
		{
			Fail,
			Success
		}

		private Handler handler;
		private Config.UrlConfig[] configs;
		private Dictionary<string, string> terminals;
		private string password;
		private string clientVersion;
		private ConfigInfo configInfo;


		public ConfigChangeFlow( Config.UrlConfig[] configs, Dictionary<string, string> terminals, string password, string clientVersion, ConfigInfo info = null, Handler handler = null )
		{
			this.handler = handler;
			this.configs = configs;
			this.terminals = terminals;
			this.password = password;
			this.clientVersion = clientVersion;
			this.configInfo = info;
		}

		public override void Start( bool restore )
		{
			showPopup();
		}

		public override void Terminate() {}

		private void showPopup()
		{
			// Close maps to Fail with save false and no info, dropping anything the popup passed.
			// Only Success forwards the popup's save flag and info. A popup result not listed here
			// calls no handler.
			GALROREL.I.Popups.ShowConfigChangePopup( configs, terminals, password, clientVersion, configInfo, delegate( ConfigChangePopup.Result result, bool save, ConfigInfo info )
			{
				switch ( result )
				{
					case ConfigChangePopup.Result.Close:		resolve( Result.Fail, false );				break;
					case ConfigChangePopup.Result.Success:		resolve( Result.Success, save, info );		break;
				}
			} );
		}

		private void resolve( Result result, bool save = false, ConfigInfo info = null  )
		{
			if ( handler != null )
				handler( result, save, info );
		}
	}
}
