using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SyreRia
{
    /// <summary>
    /// Calls the platform server: POST to Config.ServerUrl + path, the parameters and the access token in the query,
    /// an optional JSON body, the answer read into the response class ({"error":{"message":...}} on failure).
    /// </summary>
    public class ConnectionService : AbstractGalrorelService
    {
        #region Delegates
        public delegate void ResponseDelegate<T>(T response) where T : BaseResponse;
        #endregion

        #region Constants
        private const string SessionExistsErrorCode = "SESSION_EXISTS";
        #endregion

        #region Private fields
        private JsonSerializerSettings serializerSettings;
        #endregion

        #region Constructors
        public ConnectionService() : base()
        {
            serializerSettings = new JsonSerializerSettings();
            serializerSettings.ContractResolver = new IncludePrivateStateContractResolver();
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Calls the server with the query parameters. When the server can't be reached and maintenanceOnFail is set,
        /// the maintenance mode takes over and the handler is not called; otherwise the handler gets an error response.
        /// </summary>
        public void Call<T>(string path, Dictionary<string, object> query, ResponseDelegate<T> handler = null,
            bool maintenanceOnFail = true) where T : BaseResponse
        {
            Call<T>(path, null, query, handler, maintenanceOnFail);
        }

        /// <summary>
        /// Calls the server with a JSON body and the query parameters.
        /// </summary>
        public void Call<T>(string path, object body, Dictionary<string, object> query, ResponseDelegate<T> handler,
            bool maintenanceOnFail) where T : BaseResponse
        {
            Uri url = getCallUrl(path, query);

            HTTPRequest request = new HTTPRequest(url, HTTPMethods.Post, (req, resp) => {
                onRequestFinished<T>(req, resp, handler, maintenanceOnFail);
            });

            request.AddHeader("Content-Type", "application/json");

            if (body != null)
            {
                request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            }

            request.Send();

            Debug.Log("GALROREL: CALLING SERVER " + path);
        }
        #endregion

        #region Private methods
        private Uri getCallUrl(string path, Dictionary<string, object> query)
        {
            Dictionary<string, object> parameters = query != null ? new Dictionary<string, object>(query) : new Dictionary<string, object>();

            if (GALROREL.I.Session.HasSession && !parameters.ContainsKey("accessToken"))
            {
                parameters["accessToken"] = GALROREL.I.Session.AccessToken;
            }

            if (GALROREL.I.Flo.Info != null)
            {
                UrlUtil.ApplyFloInfo(parameters);
            }

            UriBuilder builder = new UriBuilder(Config.ServerUrl + path);
            builder.Query = UrlUtil.GetQueryString(parameters);

            return builder.Uri;
        }

        private void onRequestFinished<T>(HTTPRequest request, HTTPResponse response, ResponseDelegate<T> handler,
            bool maintenanceOnFail) where T : BaseResponse
        {
            if (response == null)
            {
                Debug.Log("GALROREL: CONNECTION FAILED " + request.Uri.AbsolutePath);

                if (maintenanceOnFail)
                {
                    GALROREL.I.Maintenance.Start(MaintenanceService.MaintenanceType.ConnectionLost);
                    return;
                }

                if (handler != null)
                {
                    handler(errorResponse<T>(request, "Unable to connect to the server."));
                }

                return;
            }

            string responseRaw = response.DataAsText;

            if (isSessionExistsError(responseRaw))
            {
                GALROREL.I.Screens.PendingSessionExistsError = true;

                if (GALROREL.I.Session.HasSession)
                {
                    GALROREL.I.Session.Logout();
                }
            }

            if (handler != null)
            {
                handler(parseResponse<T>(request, response, responseRaw));
            }
        }

        private T parseResponse<T>(HTTPRequest request, HTTPResponse response, string responseRaw) where T : BaseResponse
        {
            T parsedResponse = null;

            try
            {
                if (!string.IsNullOrEmpty(responseRaw))
                {
                    parsedResponse = JsonConvert.DeserializeObject<T>(responseRaw, serializerSettings);
                }
            }
            catch (JsonException)
            {
            }

            if (parsedResponse == null || (!response.IsSuccess && parsedResponse.Error == null))
            {
                return errorResponse<T>(request, "The server could not process the request.");
            }

            parsedResponse.Request = request;

            return parsedResponse;
        }

        private T errorResponse<T>(HTTPRequest request, string message) where T : BaseResponse
        {
            T parsedResponse = JsonConvert.DeserializeObject<T>("{\"error\":{\"message\":" + JsonConvert.ToString(message) + "}}", serializerSettings);
            parsedResponse.Request = request;

            return parsedResponse;
        }

        private bool isSessionExistsError(string responseRaw)
        {
            if (string.IsNullOrEmpty(responseRaw) || !responseRaw.Contains(SessionExistsErrorCode))
            {
                return false;
            }

            try
            {
                JToken code = JObject.Parse(responseRaw).SelectToken("error.code");

                return code != null && code.Type == JTokenType.String && (string)code == SessionExistsErrorCode;
            }
            catch (JsonException)
            {
                return false;
            }
        }
        #endregion
    }
}
