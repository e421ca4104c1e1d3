using System.Net;

namespace Bellanex.RestClient
{
    /// <summary>
    /// A copy of a response's status, reason, headers and body text.
    /// </summary>
    public class HttpResponseMessageWrapper : HttpMessageWrapper
    {
        public HttpResponseMessageWrapper(HttpStatusCode statusCode, string reasonPhrase, string content)
        {
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            Content = content;
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string ReasonPhrase { get; private set; }
    }

}
