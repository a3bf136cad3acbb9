// Stand-in for Unity's UnityEngine.WWW: a real HTTP request through HttpClient (POST when there is post
// data), yielded until done. The setting UNITY_STANDIN_HOSTS ("name=127.0.0.1:port;...") points a host
// name that the code names at an address on this machine, over plain HTTP; a host that is neither mapped
// nor this machine is not contacted, and the request fails.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction
    {
        public const string HostsSetting = "UNITY_STANDIN_HOSTS";

        private static readonly HttpClient Client = new HttpClient();

        private readonly Task<(string Text, string Error)> _request;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            _request = Send(url, postData, headers ?? new Dictionary<string, string>());
        }

        public string url { get; }
        public bool isDone { get { return _request.IsCompleted; } }
        public string text { get { return isDone ? _request.Result.Text : ""; } }
        public string error { get { return isDone ? _request.Result.Error : null; } }
        public override bool keepWaiting { get { return !isDone; } }

        private static async Task<(string Text, string Error)> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, MapHost(new Uri(url)));
                if (postData != null)
                    request.Content = new ByteArrayContent(postData);
                foreach (var header in headers)
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using (var response = await Client.SendAsync(request))
                {
                    var body = await response.Content.ReadAsStringAsync();
                    return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return ("", e.Message);
            }
        }

        private static Uri MapHost(Uri uri)
        {
            foreach (var entry in (Environment.GetEnvironmentVariable(HostsSetting) ?? "").Split(';'))
            {
                var pair = entry.Split('=');
                if (pair.Length == 2 && pair[0].Trim() == uri.Host)
                    return new Uri("http://" + pair[1].Trim() + uri.PathAndQuery);
            }
            if (uri.IsLoopback)
                return uri;
            throw new HttpRequestException("Cannot resolve destination host " + uri.Host + ": not mapped in " + HostsSetting);
        }
    }
}
