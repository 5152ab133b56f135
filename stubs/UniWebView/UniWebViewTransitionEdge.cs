// Stand-in for the UniWebView plug-in's transition edges (the plug-in is not here): where a web view slides in or out.
public enum UniWebViewTransitionEdge { None }
