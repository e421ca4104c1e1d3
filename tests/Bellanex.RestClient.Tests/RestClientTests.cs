/*
 * Exercises RestClient through RecordingHandler, so each test can inspect the outgoing
 * HttpRequestMessage and choose the reply. The tests pin down several behaviours: how the URL is
 * built from the base address, version and API name; how the body and its content type are chosen;
 * and how a status picks its handler and whether that handler gets text or a stream. They also fix
 * which exception types surface from failures, the order in which custom headers and credentials
 * touch a request, and who disposes the messages.
 */
using Bellanex.RestClient.Serialization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Bellanex.RestClient.Tests
{
    public class RestClientTests
    {
        /// <summary>
        /// Returns whatever it is handed, so result.Body shows exactly what RestClient passed to
        /// the handler.
        /// </summary>
        private static readonly Func<object, object> Echo = body => body;

        [Fact]
        public async Task SendsStringBodyToApiUrlAndHandsReplyTextToHandler()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "pong");
            var client = handler.CreateClient("http://backend.test/base");

            var result = await client.SendRequestWithHttpMessagesAsync("orders", "1.0", "PUT",
                new Dictionary<string, string> { { "q", "a b&c" } }, "ping",
                RecordingHandler.Handlers(200, typeof(string), body => "got " + body));

            // The base path /base is kept and "1.0" becomes v1.0. The query value a b&c is escaped
            // as a%20b%26c, so its space and ampersand stay inside one parameter.
            Assert.Equal("http://backend.test/base/api/v1.0/orders?q=a%20b%26c", handler.Request.RequestUri.AbsoluteUri);
            Assert.Equal("PUT", handler.Request.Method.Method);
            Assert.Equal("ping", handler.RequestBody);
            // A plain string body has no content type to pass along, so the expected value is the
            // JSON default that RequestContent uses.
            Assert.Equal("application/json; charset=utf-8", handler.Request.Content.Headers.ContentType.ToString());
            Assert.Equal("got pong", result.Body);
        }

        [Fact]
        public void SendsRequestContentWithItsContentType()
        {
            var handler = new RecordingHandler(HttpStatusCode.Created, "done");
            // This base address ends in a slash, yet the expected URL below still has a single
            // slash before api.
            var client = handler.CreateClient("http://backend.test/base/");

            // RequestContent carries its own content type. Disposing it closes only its stream,
            // and RequestBody was already captured during the send, so the asserts after the block
            // still hold.
            using (var content = new RequestContent("a=1", "text/plain"))
            {
                var result = client.SendRequestWithHttpMessages("orders", "2", "POST", null, content,
                    RecordingHandler.Handlers(201, typeof(string), Echo));
                Assert.Equal("done", result.Body);
            }

            // With a null query, the URL gets no question mark.
            Assert.Equal("http://backend.test/base/api/v2/orders", handler.Request.RequestUri.AbsoluteUri);
            Assert.Equal("a=1", handler.RequestBody);
            Assert.Equal("text/plain", handler.Request.Content.Headers.ContentType.ToString());
        }

        [Fact]
        public async Task StreamHandlerGetsResponseStream()
        {
            var client = new RecordingHandler(HttpStatusCode.OK, "streamed").CreateClient("http://backend.test");

            // The cast selects the string-body overload; a bare null would also match the
            // RequestContent overload, and the call would not compile.
            var result = await client.SendRequestWithHttpMessagesAsync("files", "1", "GET", null, (string)null,
                RecordingHandler.Handlers(200, typeof(Stream), stream => new StreamReader((Stream)stream).ReadToEnd()));

            Assert.Equal("streamed", result.Body);
        }

        [Fact]
        public async Task StatusWithoutHandlerThrowsWithCopiesOfBothMessages()
        {
            var client = new RecordingHandler(HttpStatusCode.NotFound, "missing").CreateClient("http://backend.test");
            var headers = new Dictionary<string, List<string>> { { "X-Custom", new List<string> { "c1" } } };

            // Only 200 has a handler, so the 404 reply raises RestOperationException, which
            // carries copies of the request and the response.
            var ex = await Assert.ThrowsAsync<RestOperationException>(() => client.SendRequestWithHttpMessagesAsync("orders", "1", "POST", null, "body",
                RecordingHandler.Handlers(200, typeof(string), Echo), headers));

            Assert.Equal("POST", ex.Request.Method);
            Assert.Equal("http://backend.test/api/v1/orders", ex.Request.RequestUri.AbsoluteUri);
            Assert.Equal("body", ex.Request.Content);
            Assert.Equal(new[] { "c1" }, ex.Request.Headers["X-Custom"]);
            // The request copy holds the body's content headers alongside the custom ones.
            Assert.Equal(new[] { "application/json; charset=utf-8" }, ex.Request.Headers["Content-Type"]);
            Assert.Equal(HttpStatusCode.NotFound, ex.Response.StatusCode);
            Assert.Equal("Picked", ex.Response.ReasonPhrase);
            Assert.Equal("missing", ex.Response.Content);
            Assert.Equal(new[] { "t1" }, ex.Response.Headers["X-Trace"]);
            // The Content-Type that StringContent sets appears in the response copy next to the
            // handler's X-Trace.
            Assert.Equal(new[] { "text/plain; charset=utf-8" }, ex.Response.Headers["Content-Type"]);

            // The blocking form surfaces the same failure wrapped in AggregateException rather
            // than throwing it directly.
            var wrapped = Assert.Throws<AggregateException>(() => client.SendRequestWithHttpMessages("orders", "1", "GET", null, (string)null,
                RecordingHandler.Handlers(200, typeof(string), Echo)));
            Assert.IsType<RestOperationException>(wrapped.InnerException);
        }

        [Fact]
        public async Task HandlerJsonExceptionBecomesSerializationException()
        {
            var client = new RecordingHandler(HttpStatusCode.OK, "not json").CreateClient("http://backend.test");
            Func<object, object> failing = body => { throw new JsonReaderException("bad"); };

            // A JsonReaderException from the handler becomes a SerializationException whose
            // Content holds the response text that was read.
            var ex = await Assert.ThrowsAsync<SerializationException>(() => client.SendRequestWithHttpMessagesAsync("orders", "1", "GET", null, (string)null,
                RecordingHandler.Handlers(200, typeof(string), failing)));
            Assert.Equal("not json", ex.Content);
            Assert.IsType<JsonReaderException>(ex.InnerException);

            // The stream path never reads the text, so its exception carries none.
            ex = await Assert.ThrowsAsync<SerializationException>(() => client.SendRequestWithHttpMessagesAsync("orders", "1", "GET", null, (string)null,
                RecordingHandler.Handlers(200, typeof(Stream), failing)));
            Assert.Null(ex.Content);
        }

        [Fact]
        public async Task CredentialsSeeRequestAfterHeadersAndTheirHeadersGoOut()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "");
            var client = handler.CreateClient("http://backend.test");
            client.Credentials = new TokenCredentials();
            // A custom Authorization header is set first and the credentials then remove and
            // replace it, so the bearer value going out shows that the credentials ran after the
            // custom headers.
            var headers = new Dictionary<string, List<string>> { { "Authorization", new List<string> { "Basic old" } } };

            await client.SendRequestWithHttpMessagesAsync("orders", "1", "GET", null, (string)null,
                RecordingHandler.Handlers(200, typeof(string), Echo), headers);

            Assert.Equal("Bearer token", handler.Request.Headers.Authorization.ToString());
        }

        [Fact]
        public async Task HostNameSetsHostAndCustomHeadersReplaceIt()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "");
            var client = handler.CreateClient("http://127.0.0.1:5080");
            // HostName sets the Host header even though the base address holds an IP address and a
            // port.
            client.HostName = "api.backend.test";

            await client.SendRequestWithHttpMessagesAsync("orders", "1", "GET", null, (string)null, RecordingHandler.Handlers(200, typeof(string), Echo));
            Assert.Equal("api.backend.test", handler.Request.Headers.Host);

            var headers = new Dictionary<string, List<string>>
            {
                { "Host", new List<string> { "other.backend.test" } },
                { "X-Multi", new List<string> { "a", "b" } },
            };
            // A custom Host header wins over HostName, and a list of values sends each value under
            // the one name.
            await client.SendRequestWithHttpMessagesAsync("orders", "1", "GET", null, (string)null, RecordingHandler.Handlers(200, typeof(string), Echo), headers);
            Assert.Equal("other.backend.test", handler.Request.Headers.Host);
            Assert.Equal(new[] { "a", "b" }, handler.Request.Headers.GetValues("X-Multi"));
        }

        [Fact]
        public async Task ResultGivesResponseAndDisposesBothMessages()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "text");
            var client = handler.CreateClient("http://backend.test");

            // The result leaves both messages open, so the caller can still read the response.
            var result = await client.SendRequestWithHttpMessagesAsync("orders", "1", "POST", null, "body", RecordingHandler.Handlers(200, typeof(string), Echo));

            Assert.Equal(HttpStatusCode.OK, result.Response.StatusCode);
            Assert.Equal(new[] { "t1" }, result.Response.Headers.GetHeaderValues("X-Trace"));
            Assert.Equal("text", await result.Response.ReadContentAsStringAsync());
            result.Request.Dispose();
            result.Response.Dispose();
            // After the caller disposes them, reading the response throws, and the request content
            // seen through the handler's recorded request is disposed too.
            await Assert.ThrowsAsync<ObjectDisposedException>(() => result.Response.ReadContentAsStringAsync());
            await Assert.ThrowsAsync<ObjectDisposedException>(() => handler.Request.Content.ReadAsStringAsync());
        }

        [Theory]
        [InlineData(null, "1", true, "apiName")]
        [InlineData("orders", null, true, "apiVersion")]
        [InlineData("orders", "1", false, "responseHandlers")]
        public async Task MissingArgumentsThrowWhenAwaited(string apiName, string apiVersion, bool withHandlers, string parameter)
        {
            var client = new RecordingHandler(HttpStatusCode.OK, "").CreateClient("http://backend.test");
            var handlers = withHandlers ? RecordingHandler.Handlers(200, typeof(string), Echo) : null;

            // Each row nulls one argument, and the exception's ParamName must name that argument.
            var ex = await Assert.ThrowsAsync<ArgumentNullException>(() => client.SendRequestWithHttpMessagesAsync(apiName, apiVersion, "GET", null, (string)null, handlers));
            Assert.Equal(parameter, ex.ParamName);
        }

        [Fact]
        public async Task UnknownHandlerTypeThrows()
        {
            var client = new RecordingHandler(HttpStatusCode.OK, "").CreateClient("http://backend.test");

            // A handler type other than string or Stream, here byte[], is rejected;
            // ThrowsAsync<Exception> matches only that exact type and not a subclass.
            var ex = await Assert.ThrowsAsync<Exception>(() => client.SendRequestWithHttpMessagesAsync("orders", "1", "GET", null, (string)null,
                RecordingHandler.Handlers(200, typeof(byte[]), Echo)));
            Assert.Equal("Unknown Type of ResponseHandler", ex.Message);
        }

        private class TokenCredentials : HttpClientCredentials
        {
            public override void ProcessHttpRequest(IHttpRequestMessage request)
            {
                // Removing first means only the bearer value goes out, even when custom headers
                // have already set Authorization.
                request.Headers.RemoveHeader("Authorization");
                request.Headers.AddHeader("Authorization", "Bearer token");
            }
        }
    }

}
