namespace SyreRia
{
	public enum AdCompany
	{
		TORRENTIAL,
		EDITOR,
		MEDIA_BRIX
	}
}
