namespace SyreRia
{
	public enum StaticNotificationClickTarget
	{
		APP_STORE,
		CREATE_ACCOUNT,
		EARN_MORE_TOKENS,
		FOOD_MENU,
		REWARD_CENTER
	}
}
