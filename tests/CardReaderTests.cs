using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SyreRia;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class CardReaderTests
{
    // A card-reader bridge that asks for the swipe and then declines the card, as the bridge does for a declined card.
    static async Task<string> DeclineOneCard(HttpListener listener)
    {
        WebSocket socket = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
        var buffer = new byte[8192];
        WebSocketReceiveResult order = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
        foreach (string answer in new[] { "{'success':true,'message':'LOCKED'}", "{'success':false,'error':'12','message':'Declined'}" })
        {
            await socket.SendAsync(Encoding.UTF8.GetBytes(answer.Replace('\'', '"')), WebSocketMessageType.Text, true, CancellationToken.None);
        }
        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
        return Encoding.UTF8.GetString(buffer, 0, order.Count);
    }

    [Fact]
    public void TheOrderGoesToTheCardReaderWhichAsksForTheSwipeThenAnswers()
    {
        // The application's services without its boot; one application a process, as the analytics' super properties say.
        Mixpanel.SuperProperties.Clear();
        var appObject = new GameObject("GALROREL");
        appObject.SetActive(false);
        Player.Send(appObject.AddComponent<GALRORELApplication>(), "Awake");
        var settings = new SettingsResponse { Settings = new Settings { Ads = new AdSettings() } };
        typeof(SettingsService).GetField("settingsResponse", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GALROREL.I.Settings, settings);

        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string url = "127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://" + url);
        listener.Start();
        Task<string> bridge = DeclineOneCard(listener);

        try
        {
            var check = new CheckInfo { Total = 12.5f, Tax = 1f, CheckName = "CHK1", SwiperUrl = "ws://" + url };
            var orders = new List<FoodOrder> { new FoodOrder(new Food { Id = 7, Price = 5.75f }, new FoodOrderOption[0], 2) };
            var results = new List<OrderSendResponse.MessageType>();
            GALROREL.I.Orders.SendShimmyOrder(check, orders, 2f, OrderType.DINEIN, PaymentType.FREEWAY, response => results.Add(response.Result));

            Assert.True(Player.RunUntil(() => results.Count == 2, 60f));
            Assert.Equal(new[] { OrderSendResponse.MessageType.InsertCard, OrderSendResponse.MessageType.Fail }, results);
            Assert.Contains("\"amount\":14.5,\"checkname\":\"CHK1\"", bridge.Result);
            Assert.Contains("\"menu_item_id\":7", bridge.Result);
        }
        finally
        {
            listener.Close();
            UnityEngine.Object.Destroy(appObject);
            Player.Frame();
            Mixpanel.SuperProperties.Clear();
        }
    }
}
