// Stand-in for the UniWebView plug-in's edge insets (the plug-in is not here): the web view's margins to the screen.
public class UniWebViewEdgeInsets
{
    internal readonly int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}
