/*
 * Extends WebPopupData with one settable User, exposed as Client.
 */
using SyreRia;

namespace SyreRia
{
	public class AmoeData : WebPopupData
	{
		private User client;
		
		public User Client {
			get {
				return client;
			}
			set {
				client = value;
			}
		}
	}
}
