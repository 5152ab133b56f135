namespace SyreRia
{
    /// <summary>
    /// A two-way connection to the card-reader bridge ("Shimmy"): JSON objects go out, ShimmyMessages come back.
    /// The events are raised on the main thread.
    /// </summary>
    public abstract class AbstractShimmyConnection
    {
        public delegate void ConnectionStartedDelegate();
        public delegate void MessageDelegate(ShimmyMessage message);
        public delegate void ErrorDelegate(string errorMessage);

        public event ConnectionStartedDelegate OnConnectionStarted;
        public event MessageDelegate OnMessage;
        public event ErrorDelegate OnError;

        public abstract bool IsConnected { get; }

        public abstract void Connect(string url, string checkName);

        /// <summary>Sends an object as one JSON message.</summary>
        public abstract void SendData(object data);

        public abstract void Close();

        protected void invokeConnectionStarted()
        {
            if (OnConnectionStarted != null)
            {
                OnConnectionStarted();
            }
        }

        protected void invokeMessage(ShimmyMessage message)
        {
            if (OnMessage != null)
            {
                OnMessage(message);
            }
        }

        protected void invokeError(string errorMessage)
        {
            if (OnError != null)
            {
                OnError(errorMessage);
            }
        }
    }
}
