// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest: real HTTP (HttpClient) on a background task; plain, only what the game calls.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public const string PlaceholderServer = "https://www.gameserver.example";

        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string _url;
        private readonly string _method;
        private readonly byte[] _body;
        private volatile bool _isDone;
        private UnityWebRequestAsyncOperation _operation;

        private UnityWebRequest(string url, string method, byte[] body)
        {
            _url = url;
            _method = method;
            _body = body;
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; private set; }
        public bool isDone { get { return _isDone; } }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData != null ? formData.data : new byte[0]);
        }

        // Engine.GameServerUrl (env GAMESERVER_URL, e.g. "http://127.0.0.1:5080") replaces the placeholder server.
        public static string RewriteUrl(string uri)
        {
            string server = Engine.GameServerUrl;
            if (!string.IsNullOrEmpty(server) && uri != null && uri.StartsWith(PlaceholderServer, StringComparison.OrdinalIgnoreCase))
            {
                return server.TrimEnd('/') + uri.Substring(PlaceholderServer.Length);
            }
            return uri;
        }

        // Returns at once; isDone turns true when the reply (or the failure) is in.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (_operation == null)
            {
                _operation = new UnityWebRequestAsyncOperation(this);
                string target = RewriteUrl(_url);
                Task.Run(() => SendAsync(target));
            }
            return _operation;
        }

        private async Task SendAsync(string target)
        {
            try
            {
                using (var msg = new HttpRequestMessage(new HttpMethod(_method), target))
                {
                    if (_body != null)
                    {
                        msg.Content = new ByteArrayContent(_body);
                        msg.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage res = await Client.SendAsync(msg).ConfigureAwait(false))
                    {
                        downloadHandler._data = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        responseCode = (long)res.StatusCode;
                        if (responseCode >= 400)
                        {
                            error = "HTTP/1.1 " + responseCode + " " + res.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                isNetworkError = true;
                responseCode = 0;
                error = NetworkErrorText(ex);
            }
            _isDone = true;
        }

        private static string NetworkErrorText(Exception ex)
        {
            var http = ex as HttpRequestException;
            if (http != null)
            {
                return http.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            return ex is TaskCanceledException ? "Request timeout" : ex.Message;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest _request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            _request = request;
        }

        public new bool isDone { get { return _request.isDone; } }
    }

    public class DownloadHandler
    {
        internal byte[] _data = new byte[0];

        public string text { get { return Encoding.UTF8.GetString(_data); } }
    }
}
