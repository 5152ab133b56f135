namespace SyreRia
{
	public enum AuthType
	{
		None,
		Login,
		Register,
		WinRegister,
		ChangePassword,
		ResetPassword,
		ChangeEmail,
		Guest,
		Terms,
		LogOut
	}
}
