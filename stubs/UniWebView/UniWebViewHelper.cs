// Stand-in for the UniWebView plug-in's helper (the plug-in is not here): the screen size in the web view's units,
// which are the screen's pixels here.
using UnityEngine;

public class UniWebViewHelper
{
    public static int screenHeight { get { return Screen.height; } }

    public static int screenWidth { get { return Screen.width; } }
}
