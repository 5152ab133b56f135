/*
 * Session service variant that reports a token expire time of zero.
 */
using SyreRia;

public class PremiumSessionService : SessionService
{
    protected override int TokenExpireTime
    {
        get
        {
            return 0;
        }
    }
}
