/*
 * Login command data holding an access token and the connected user account, both plain read-write
 * properties.
 */
namespace SyreRia {

	public class RCLoginData : RCCommandData {

		private User connectedAccount;
		private string accessToken;

		public string AccessToken {
			get {
				return accessToken;
			}
			set {
				accessToken = value;
			}
		}

		public User ConnectedAccount {
			get {
				return connectedAccount;
			}
			set {
				connectedAccount = value;
			}
		}
	}

}
