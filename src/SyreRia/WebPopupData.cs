/*
 * Declares an empty class with no fields, properties or behaviour.
 */
namespace SyreRia
{
	public class WebPopupData
    {
	}
}
