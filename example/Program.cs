using System;
using System.Collections.Generic;

namespace Bellanex.RestClient.Example
{
    /// <summary>
    /// Sends a GET and a POST through RestClientExtensions to the back end whose base URL is the
    /// first argument, and prints each result's status and body.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var client = new RestClient(new Uri(args[0])) { Credentials = new ExampleCredentials() };
            var handlers = new Dictionary<int, Tuple<Type, Func<object, object>>>
            {
                { 200, Tuple.Create<Type, Func<object, object>>(typeof(string), body => body) },
            };

            Print(client.SendGetRequestWithHttpMessages("orders", "1.0",
                new Dictionary<string, string> { { "status", "open" }, { "customer", "Ann Lee" } }, handlers));
            Print(client.SendPostRequestWithHttpMessages("orders", "1.0", new { Item = "book", Quantity = 2 }, handlers));
        }

        private static void Print(HttpOperationResponse<object> result)
        {
            Console.WriteLine((int)result.Response.StatusCode + " " + result.Body);
            result.Request.Dispose();
            result.Response.Dispose();
        }

        /// <summary>
        /// The caller's credentials: an Authorization header on every request.
        /// </summary>
        private class ExampleCredentials : HttpClientCredentials
        {
            public override void ProcessHttpRequest(IHttpRequestMessage request)
            {
                request.Headers.AddHeader("Authorization", "Bearer example-token");
            }
        }
    }

}
