namespace SyreRia
{
	public enum AuthFlowResult
	{
		Cancel,
		Success,
		Fail,
		Terminate
	}
}
