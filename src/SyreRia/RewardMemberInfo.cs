/*
 * Holds a member's mailing and phone details as public string fields rather than properties.
 */
namespace SyreRia
{
	public class RewardMemberInfo
	{
		public string	address;
		public string	address2;
		public string	name;
		public string	city;
		public string	state;
		public string	country;
		public string	phone;
		public string	zip;
		public RewardMemberInfo() {}
	}
}
