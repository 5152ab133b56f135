/*
 * Empty subclass of WebPopupData that the RC command data types extend.
 */
namespace SyreRia {
	
	public class RCCommandData : WebPopupData {

	}

}
