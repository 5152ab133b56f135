/*
 * Carries the outcome of an auth flow to its handler: the result, which operation ran, the server
 * response, and whether an existing session was reused.
 */
using SyreRia;

public struct AuthFlowInfo
{
    public AuthFlowResult Result;
    public AuthType Type;
    public BaseResponse Response;

    public bool SessionRestored;

    public AuthFlowInfo(AuthFlowResult result, AuthType type, BaseResponse response, bool sessionRestored)
    {
        this.Result = result;
        this.Type = type;
        this.Response = response;

        this.SessionRestored = sessionRestored;
    }

    public bool IsCancel
    {
        get { return Result == AuthFlowResult.Cancel; }
    }

    public bool IsSuccess
    {
        get { return Result == AuthFlowResult.Success; }
    }

    public bool IsTerminated
    {
        get { return Result == AuthFlowResult.Terminate; }
    }
}
