/*
 * Parses a raw URL string from a web view into scheme, path and query arguments, all within the
 * constructor. The text before :// becomes Scheme. Everything after it, up to the first ?, becomes
 * Path with trailing slashes trimmed, and the query's key=value pairs fill Args with URL-unescaped
 * values. Host and Url are never set by the constructor and stay null until assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    public class WebViewMessage
    {
        private string rawMessage;
        private string url;
        private string scheme;
        private string host;
        private string path;
        private Dictionary<string,string> args;

        public WebViewMessage(string rawData)
        {
            RawMessage = rawData;
            
            string[] parts = rawMessage.Split(new string[]{"://"}, StringSplitOptions.None);
            // Without :// the parse is skipped: only an error is logged, and Scheme, Path and Args
            // remain null.
            if(parts.Length >= 2)
            {
                scheme = parts[0];

                string otherParts = string.Empty;
                for(int i=1;i<parts.Length;i++)
                {
                    otherParts += parts[i];
                }

                string[] secondParts = otherParts.Split('?');

                path = secondParts[0].TrimEnd(new char[]{'/'});
                args = new Dictionary<string, string>();

                // Only the text between the first and second ? is read as the query.
                if(secondParts.Length > 1)
                {
                    foreach(var param in secondParts[1].Split('&'))
                    {
                        string[] pair = param.Split('=');
                        // Items without = are dropped, and only the text between the first and
                        // second = is kept as the value. A repeated key overwrites the earlier
                        // one.
                        if(pair.Length > 1)
                        {
                            args[pair[0]] = WWW.UnEscapeURL(pair[1]);
                        }
                    }
                }
            }
            else
            {      
                Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
            }
        }

        public string RawMessage
        {
            get { return rawMessage; }
            set { rawMessage = value; }
        }

        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        public string Scheme
        {
            get { return scheme; }
            set { scheme = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public Dictionary<string, string> Args
        {
            get { return args; }
            set { args = value; }
        }
    }
}
