using System.Collections.Generic;
using System.Net.Http;

namespace Bellanex.RestClient
{
    /// <summary>
    /// Read-only adapter over the response headers.
    /// </summary>
    public class HttpResponseHeaders : IHttpResponseHeaders
    {
        private readonly System.Net.Http.HttpResponseMessage _HttpWebResponse;
        public HttpResponseHeaders(System.Net.Http.HttpResponseMessage httpWebResponse)
        {
            _HttpWebResponse = httpWebResponse;
        }

        public IEnumerable<string> GetHeaderValues(string name)
        {
            // GetValues throws when the header is missing, and only response headers are searched,
            // not content headers.
            return _HttpWebResponse.Headers.GetValues(name);
        }

    }

}
