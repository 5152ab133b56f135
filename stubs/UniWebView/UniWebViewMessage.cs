// Stand-in for the UniWebView plug-in's message (the plug-in is not here): what a page sends by opening a
// "uniwebview://path?key=value&..." URL, its arguments URL-decoded.
using System;
using System.Collections.Generic;
using System.Net;

public class UniWebViewMessage
{
    internal UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();
        int start = rawMessage.IndexOf("://", StringComparison.Ordinal);
        string rest = start < 0 ? rawMessage : rawMessage.Substring(start + 3);
        string[] parts = rest.Split(new[] { '?' }, 2);
        path = WebUtility.UrlDecode(parts[0].TrimEnd('/'));
        if (parts.Length < 2) return;
        foreach (string pair in parts[1].Split('&'))
        {
            if (pair.Length == 0) continue;
            string[] kv = pair.Split(new[] { '=' }, 2);
            args[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
        }
    }

    public string rawMessage { get; private set; }

    public string path { get; private set; }

    public Dictionary<string, string> args { get; private set; }
}
