/*
 * Covers the GET and POST shortcuts through RecordingHandler: the URL and method they send, and
 * whether the POST body is produced from an object or left out.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace Bellanex.RestClient.Tests
{
    public class RestClientExtensionsTests
    {
        [Fact]
        public async Task GetSendsQueryWithoutBody()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "list");
            IRestClient client = handler.CreateClient("http://backend.test");

            var result = await client.SendGetRequestWithHttpMessagesAsync("orders", "1", new Dictionary<string, string> { { "page", "2" } },
                RecordingHandler.Handlers(200, typeof(string), body => body));

            Assert.Equal("GET", handler.Request.Method.Method);
            // Version "1" becomes the path segment v1 after /api, followed by the API name and
            // then the query.
            Assert.Equal("http://backend.test/api/v1/orders?page=2", handler.Request.RequestUri.AbsoluteUri);
            Assert.Null(handler.Request.Content);
            Assert.Equal("list", result.Body);
        }

        [Fact]
        public void PostSendsObjectAsJsonAndNullAsNoBody()
        {
            var handler = new RecordingHandler(HttpStatusCode.OK, "");
            IRestClient client = handler.CreateClient("http://backend.test");
            var handlers = RecordingHandler.Handlers(200, typeof(string), body => body);

            client.SendPostRequestWithHttpMessages("orders", "1", new { Id = 7, Name = "x" }, handlers);
            Assert.Equal("POST", handler.Request.Method.Method);
            // The anonymous object must arrive as compact JSON with its properties in declaration
            // order.
            Assert.Equal("{\"Id\":7,\"Name\":\"x\"}", handler.RequestBody);
            Assert.Equal("application/json", handler.Request.Content.Headers.ContentType.MediaType);

            // The explicit type argument is needed because a bare null cannot infer the body type;
            // a null body sends no content at all.
            client.SendPostRequestWithHttpMessages<object>("orders", "1", null, handlers);
            Assert.Null(handler.Request.Content);
        }
    }

}
