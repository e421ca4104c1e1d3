using System;

namespace Bellanex.RestClient
{
    /// <summary>
    /// A copy of a request's method, address, headers and body text.
    /// </summary>
    public class HttpRequestMessageWrapper : HttpMessageWrapper
    {
        public HttpRequestMessageWrapper(string method, Uri requestUri, string content)
        {
            Method = method;
            RequestUri = requestUri;
            Content = content;
        }

        public string Method { get; private set; }
        public Uri RequestUri { get; private set; }
    }

}
