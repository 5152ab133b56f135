/*
 * Subclass of BaseEntity that adds only a public parameterless constructor.
 */
namespace SyreRia
{
	public class RewardClaim : BaseEntity
	{

		public RewardClaim() {}

	}
}
