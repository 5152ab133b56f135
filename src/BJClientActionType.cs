public enum BJClientActionType
{
	HIT,
	STAND,
	DOUBLE_DOWN,
	SPLIT
}
