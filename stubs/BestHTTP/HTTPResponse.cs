// Stand-in for the BestHTTP plug-in's response (the plug-in is not here): the status and body a server answered. A
// request that got no answer (no connection, timeout) has no response: its callback gets null.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        readonly int statusCode;
        readonly byte[] data;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            this.statusCode = statusCode;
            this.data = data;
        }

        /// <summary>Whether the server answered with a 2xx status.</summary>
        public bool IsSuccess { get { return statusCode >= 200 && statusCode < 300; } }

        public string DataAsText { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }
}
