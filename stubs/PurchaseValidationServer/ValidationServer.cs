// Stand-in for the purchase-validation server that PurchaseValidator calls: a small HTTP listener on
// 127.0.0.1 (point the code's server name at Address through WWW's host setting). It answers the ping, and
// answers every validation "not valid" unless a test's own call has marked that purchase token valid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PurchaseValidationServer
{
    /// <summary>
    /// Picks a free loopback port by briefly binding a TcpListener to port 0, then listens there.
    /// Serve runs on a background task and answers requests one at a time until Dispose closes the
    /// listener, which makes GetContextAsync throw and ends the loop. The valid-token set is locked
    /// because test calls and the serving task both use it.
    /// </summary>
    public sealed class ValidationServer : IDisposable
    {
        private static readonly Regex ValidatePath = new Regex("^/api/apps/[^/]+/products/[^/]+/transactions/validate$");

        private readonly HttpListener _listener = new HttpListener();
        private readonly HashSet<string> _validTokens = new HashSet<string>();

        public ValidationServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port { get; }

        /// <summary>"127.0.0.1:port", the value for WWW's host setting.</summary>
        public string Address { get { return "127.0.0.1:" + Port; } }

        /// <summary>A test's own call: validations of this purchase token answer valid from now on.</summary>
        public void MarkValid(string purchaseToken)
        {
            lock (_validTokens)
                _validTokens.Add(purchaseToken);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var status = 200;
            object answer;
            try
            {
                if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/api/ping")
                    answer = new { success = true };
                else if (request.HttpMethod == "POST" && ValidatePath.IsMatch(request.Url.AbsolutePath))
                {
                    var token = (string)JObject.Parse(new StreamReader(request.InputStream).ReadToEnd())["purchase_token"];
                    bool valid;
                    lock (_validTokens)
                        valid = token != null && _validTokens.Contains(token);
                    answer = new { success = true, valid, error_msg = valid ? null : "Purchase token is not valid" };
                }
                else
                {
                    status = 404;
                    answer = new { success = false, error_msg = "Not found" };
                }
            }
            catch (Exception e)
            {
                status = 400;
                answer = new { success = false, error_msg = e.Message };
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
