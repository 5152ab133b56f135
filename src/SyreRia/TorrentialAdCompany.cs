namespace SyreRia
{
	public enum TorrentialAdCompany
	{
	}
}
