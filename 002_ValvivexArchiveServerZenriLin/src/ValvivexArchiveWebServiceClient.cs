using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin
{
    /// <summary>
    /// Calls the archive web service over HTTP at its URL; requests and results travel as JSON.
    /// </summary>
    public class ValvivexArchiveWebServiceClient : IValvivexArchiveWebServiceClient
    {
        private readonly string _serviceUrl;

        public ValvivexArchiveWebServiceClient(string serviceUrl)
        {
            _serviceUrl = serviceUrl.TrimEnd('/');
        }

        public VersionInfo GetVersionInfo()
        {
            return Call<VersionInfo>(HttpRequestType.GET, "version", null);
        }

        public MessagingClient AddExternalMessagingClient(AddExternalMessageClientRequest request)
        {
            return Call<MessagingClient>(HttpRequestType.POST, "external/clients", request);
        }

        public bool RemoveExternalMessagingClient(RemoveExternalMessageClientRequest request)
        {
            return Call<bool>(HttpRequestType.DELETE, "external/clients", request);
        }

        public IList<MessagingClient> GetMessagingClientsFromExternal(ExternalMessagingClientRequest request)
        {
            return Call<List<MessagingClient>>(HttpRequestType.POST, "external/clients/query", request);
        }

        public bool AddMessageFromExternal(AddExternalMessageRequest request)
        {
            return Call<bool>(HttpRequestType.POST, "external/messages", request);
        }

        public string GetAuthToken(AuthTokenRequest request)
        {
            return Call<string>(HttpRequestType.POST, "auth/token", request);
        }

        /// <summary>
        /// Sends the request with the method to the path below the service URL. A refused login
        /// throws UnauthorizedAccessException, any other failure WebException.
        /// </summary>
        private T Call<T>(HttpRequestType method, string path, object request)
        {
            HttpWebRequest web = WebRequest.CreateHttp(_serviceUrl + "/" + path);
            web.Method = method.ToString();
            web.Accept = "application/json";
            if (request != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
                web.ContentType = "application/json; charset=utf-8";
                web.ContentLength = body.Length;
                using (Stream stream = web.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            try
            {
                using (WebResponse response = web.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedAccessException("The archive web service refused the user name or password.", e);
            }
        }
    }
}
