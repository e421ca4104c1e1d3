/*
 * Acts as the HttpClient transport for the tests. CreateClient wires it into a RestClient,
 * SendAsync records what arrives and returns a fixed reply, and Handlers builds the one-entry
 * status map that the send methods take.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Bellanex.RestClient.Tests
{
    /// <summary>
    /// Records the request that went out and answers with the status and body that the test
    /// picks, plus an X-Trace header; no port is needed.
    /// </summary>
    public class RecordingHandler : HttpMessageHandler
    {
        private readonly HttpStatusCode _StatusCode;
        private readonly string _Body;

        public RecordingHandler(HttpStatusCode statusCode, string body)
        {
            _StatusCode = statusCode;
            _Body = body;
        }

        public System.Net.Http.HttpRequestMessage Request { get; private set; }
        public string RequestBody { get; private set; }

        public RestClient CreateClient(string baseUri)
        {
            // Every send made by this client goes through SendAsync below instead of a network
            // socket.
            return new RestClient(new Uri(baseUri)) { HttpClient = new HttpClient(this) };
        }

        public static Dictionary<int, Tuple<Type, Func<object, object>>> Handlers(int status, Type type, Func<object, object> handler)
        {
            return new Dictionary<int, Tuple<Type, Func<object, object>>> { { status, Tuple.Create(type, handler) } };
        }

        protected override async Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            // The body is read during the send because a later test shows that the request content
            // is disposed once the result is.
            RequestBody = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            var response = new System.Net.Http.HttpResponseMessage(_StatusCode) { Content = new StringContent(_Body), ReasonPhrase = "Picked" };
            // Gives the tests a response header to look for in results and in exception copies.
            response.Headers.Add("X-Trace", "t1");
            return response;
        }
    }

}
