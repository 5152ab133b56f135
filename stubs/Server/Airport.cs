// Part of the stand-in servers: the venue server's airport paths (the real venue "Flo" server is not here): the flight
// status of the bottom bar, from data/flights.json, and the call for a server from the assistance menu.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        /// <summary>The devices (X_REST_UID) that called for a server, in order.</summary>
        public readonly List<string> ServerCalls = new List<string>();

        void RouteAirport()
        {
            Route("/galrorel-web-service/services/refData/getFlights/{flight}", c => new { success = true, data = Flight(c.Required("flight")) });
            Route("/papi/order/callServer", c => CallServer(c.Device ?? ""));
        }

        /// <summary>The flight with today's boarding and departure times (unix seconds) and its status at this time.</summary>
        object Flight(string id)
        {
            JObject flight = ((JArray)Data("flights.json")).Cast<JObject>().FirstOrDefault(f => (string)f["flightID"] == id);
            if (flight == null) throw new ApiError("Unknown flight " + id);
            DateTime now = DateTime.UtcNow, boarding = now.Date + TimeSpan.Parse((string)flight["boarding"]), departure = now.Date + TimeSpan.Parse((string)flight["departure"]);
            return new
            {
                flightID = id,
                carrier = (string)flight["carrier"],
                flightNumber = (string)flight["flightNumber"],
                fromAirportCode = (string)flight["fromAirportCode"],
                toAirportCode = (string)flight["toAirportCode"],
                boardingDate = new DateTimeOffset(boarding).ToUnixTimeSeconds(),
                scheduledDate = new DateTimeOffset(departure).ToUnixTimeSeconds(),
                message = now < boarding ? "On time" : now < departure ? "Boarding" : "Departed"
            };
        }

        /// <summary>Records the device's call; the message names the device a server goes to.</summary>
        object CallServer(string device)
        {
            ServerCalls.Add(device);
            return new { success = true, message = "A server is on the way to " + (device.Length == 0 ? "your table." : "device " + device + ".") };
        }
    }
}
