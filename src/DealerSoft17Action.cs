public enum DealerSoft17Action
{
	HIT,
	STAND
}
