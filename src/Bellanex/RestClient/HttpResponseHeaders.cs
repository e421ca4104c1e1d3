/*
 * Reads header values from an HttpClient response message through IHttpResponseHeaders, keeping a
 * reference to the message so each lookup sees its current headers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Bellanex.RestClient
{
    public class HttpResponseHeaders : IHttpResponseHeaders
    {
        private readonly System.Net.Http.HttpResponseMessage _HttpWebResponse;
        public HttpResponseHeaders(System.Net.Http.HttpResponseMessage httpWebResponse)
        {
            _HttpWebResponse = httpWebResponse;
        }

        public IEnumerable<string> GetHeaderValues(string name)
        {
            // Response headers are searched first, then content headers; a missing header gives no
            // values.
            IEnumerable<string> values;
            // For example, Content-Type is not found among the response headers and comes from the
            // content headers instead.
            if (_HttpWebResponse.Headers.TryGetValues(name, out values) || _HttpWebResponse.Content.Headers.TryGetValues(name, out values))
            {
                return values;
            }
            return Enumerable.Empty<string>();
        }

    }

}
