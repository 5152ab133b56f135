// Part of the stand-in servers: the card-reader bridge ("Shimmy") and the payment processor behind it, a WebSocket on
// this server at /papi/swiper. It asks for the swipe, then declines every card, unless a test's own call (ApproveCards)
// sets it to approve; no option or setting of a run does.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        const string CardReaderPath = "/papi/swiper";

        /// <summary>The card the holder swipes, as the reader reads it: masked number, last four digits, MMYY.</summary>
        const string Moniker = "************42421228";

        /// <summary>How long the card holder takes to swipe once the reader asks.</summary>
        static readonly TimeSpan SwipeTime = TimeSpan.FromSeconds(1);

        bool approveCards, openTabs;

        string CardReaderUrl { get { return "ws" + Url.Substring(4) + CardReaderPath; } }

        /// <summary>Makes the processor approve the cards swiped from now on (a test's own call: a run's reader declines),
        /// the holder answering the reader's tab question with <paramref name="openTab"/> when the order offers a tab.</summary>
        public void ApproveCards(bool openTab)
        {
            lock (gate)
            {
                approveCards = true;
                openTabs = openTab;
            }
        }

        /// <summary>One payment: the order, the swipe prompt, the card (the open-tab question when the order offers one and
        /// the holder takes it), then the result. A message from the client before the swipe cancels it.</summary>
        async Task CardReader(HttpListenerContext context)
        {
            WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
            try
            {
                JObject order = await Receive(socket);
                if (order == null) return;
                await Send(socket, new { success = true, message = "LOCKED" });
                Task<JObject> next = Receive(socket);
                if (await Task.WhenAny(next, Task.Delay(SwipeTime)) == next) return;

                float tip = (float)order["tip_amount"];
                Check check;
                bool approve, askTab;
                lock (gate)
                {
                    check = checks.FirstOrDefault(k => k.Name == (string)order["checkname"] && !k.Paid && !k.Closed);
                    approve = approveCards;
                    askTab = openTabs && (int?)order["use_open_tab"] == 1;
                }
                object answer;
                if (!approve) answer = new { success = false, error = "12", message = "Declined" };
                else if (check == null || Math.Abs((float)order["amount"] - (check.Subtotal + check.Tax + tip)) > 0.005f)
                    answer = new { success = false, error = "13", message = "The amount is not the check's" };
                else
                {
                    if (askTab)
                    {
                        await Send(socket, new { success = true, message = "ASK_OPEN_TAB", moniker = Moniker, checknumber = check.Number.ToString() });
                        JObject reply = await next;
                        if (reply == null || (int?)reply["open_tab"] != 1) return;
                        next = Receive(socket);
                    }
                    lock (gate)
                    {
                        check.Paid = true;
                        check.Tip = tip;
                        check.Tab = askTab;
                        check.Session = askTab ? "S" + check.Number : null;
                        check.Pin = askTab ? Moniker.Substring(Moniker.Length - 8, 4) : null;
                        paidOrders++;
                    }
                    answer = new { success = true, message = "APPROVED", checknumber = check.Number.ToString(), session = check.Session, tip = Money(tip) };
                }
                await Send(socket, answer);
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                await Task.WhenAny(next, Task.Delay(5000));
            }
            catch (Exception) { }
            finally
            {
                socket.Dispose();
            }
        }

        static Task Send(WebSocket socket, object message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
            return socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
        }

        /// <summary>The client's next message, or null when it closes.</summary>
        static async Task<JObject> Receive(WebSocket socket)
        {
            var buffer = new byte[4096];
            var message = new MemoryStream();
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) return null;
                message.Write(buffer, 0, result.Count);
            }
            while (!result.EndOfMessage);
            return JObject.Parse(Encoding.UTF8.GetString(message.ToArray()));
        }
    }
}
