namespace SyreRia
{
	public enum EaseType
	{
		EaseInQuad
	}
}
