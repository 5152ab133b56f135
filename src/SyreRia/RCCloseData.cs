/*
 * Close command data carrying only an access token.
 */
namespace SyreRia {

    public class RCCloseData : RCCommandData {

        private string accessToken;
		
		public string AccessToken {
			get {
				return accessToken;
			}
			set {
				accessToken = value;
			}
		}
		
    }

}
