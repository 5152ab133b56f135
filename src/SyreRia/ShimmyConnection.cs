using System;
using System.Collections;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using UnityEngine;

namespace SyreRia
{
    /// <summary>
    /// The card-reader bridge over a WebSocket: each object sent is one JSON text message, each message received is
    /// one ShimmyMessage. Cancelling (Close) tells the bridge with a ShimmyCancelOrder before closing.
    /// </summary>
    public class ShimmyConnection : AbstractShimmyConnection
    {
        private const int ReceiveBufferSize = 4096;

        private ClientWebSocket socket;
        private string checkName;
        private bool closing;

        /// <summary>Sends go out one after another, as a WebSocket takes one at a time.</summary>
        private Task sending = Task.CompletedTask;

        public ShimmyConnection()
        {
        }

        public override bool IsConnected
        {
            get { return socket != null && !closing && socket.State == WebSocketState.Open; }
        }

        public override void Connect(string url, string checkName)
        {
            this.checkName = checkName;
            socket = new ClientWebSocket();

            Task connecting = connect(url);
            whenDone(connecting, () =>
            {
                if (closing)
                {
                    socket.Abort();
                    return;
                }

                if (connecting.IsFaulted)
                {
                    socket.Dispose();
                    invokeError(errorMessage(connecting));
                    return;
                }

                receive();
                invokeConnectionStarted();
            });
        }

        public override void SendData(object data)
        {
            send(data, () => Task.CompletedTask);
        }

        public override void Close()
        {
            if (closing || socket == null)
            {
                return;
            }

            if (socket.State != WebSocketState.Open)
            {
                closing = true;
                return;
            }

            ShimmyCancelOrder cancelOrder = new ShimmyCancelOrder();
            cancelOrder.Cancel = 1;
            cancelOrder.CheckName = checkName;
            send(cancelOrder, () => socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None));
            closing = true;
        }

        private async Task connect(string url)
        {
            await socket.ConnectAsync(new Uri(url), CancellationToken.None);
        }

        private void send(object data, Func<Task> then)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));

            Task sent = sending = sending.ContinueWith(previous =>
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)
                    .ContinueWith(sentData => sentData.IsFaulted ? sentData : then()).Unwrap()).Unwrap();

            whenDone(sent, () =>
            {
                if (sent.IsFaulted && !closing)
                {
                    invokeError(errorMessage(sent));
                }
            });
        }

        /// <summary>Hands the bridge's messages to the main thread one by one, until it closes.</summary>
        private void receive()
        {
            Task<string> receiving = receiveMessage();
            whenDone(receiving, () =>
            {
                if (receiving.IsFaulted)
                {
                    socket.Dispose();
                    if (!closing)
                    {
                        invokeError(errorMessage(receiving));
                    }
                    return;
                }

                if (receiving.Result == null)
                {
                    return;
                }

                if (!closing)
                {
                    invokeMessage(JsonConvert.DeserializeObject<ShimmyMessage>(receiving.Result));
                }
                receive();
            });
        }

        /// <summary>The next message's text, or null when the bridge closes the connection.</summary>
        private async Task<string> receiveMessage()
        {
            byte[] buffer = new byte[ReceiveBufferSize];
            MemoryStream message = new MemoryStream();

            while (true)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);

                if (result.MessageType == WebSocketMessageType.Close)
                {
                    if (socket.State == WebSocketState.CloseReceived)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                    }
                    socket.Dispose();
                    return null;
                }

                message.Write(buffer, 0, result.Count);

                if (result.EndOfMessage)
                {
                    return Encoding.UTF8.GetString(message.ToArray());
                }
            }
        }

        /// <summary>
        /// Runs <paramref name="done"/> on the main thread once <paramref name="task"/> has ended: a coroutine of
        /// the application waits for it.
        /// </summary>
        private static void whenDone(Task task, Action done)
        {
            GALROREL.I.StartCoroutine(waitFor(task, done));
        }

        private static IEnumerator waitFor(Task task, Action done)
        {
            yield return new WaitUntil(() => task.IsCompleted);
            done();
        }

        private static string errorMessage(Task task)
        {
            Exception e = task.Exception.GetBaseException();
            return e.Message;
        }
    }
}
