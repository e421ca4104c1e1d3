/*
 * Builds request and response wrapper objects from HttpClient messages, carrying over the method
 * and URI or the status and reason phrase, plus a content string supplied by the caller. Each
 * factory first constructs the wrapper, then calls CopyHeaders with the message headers and again
 * with the content headers. Content headers such as Content-Type therefore end up in the same
 * header dictionary as the message headers.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Bellanex.RestClient
{
    public static class HttpMessageWrapperExtensions
    {
        public static void CopyHeaders(this HttpMessageWrapper message, HttpHeaders headers)
        {
            // A null header collection leaves the wrapper unchanged.
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    var values = default(System.Collections.Generic.IEnumerable<string>);
                    // When the name is already present, the incoming values are appended after the
                    // stored ones rather than replacing them; for example, stored Accept [a] plus
                    // incoming [b] gives [a, b].
                    if (message.Headers.TryGetValue(header.Key, out values))
                    {
                        values = values.Concat(header.Value);
                    }
                    else
                    {
                        values = header.Value;
                    }
                    message.Headers[header.Key] = values;
                }
            }
        }
        public static HttpRequestMessageWrapper CreateRestRequestMessageWrapper(this System.Net.Http.HttpRequestMessage httpRequest, string content)
        {
            // The method is stored as its string form, so HttpMethod.Post becomes "POST".
            var requestMessage = new HttpRequestMessageWrapper(httpRequest.Method.ToString(), httpRequest.RequestUri, content);

            if (httpRequest != null)
            {
                requestMessage.CopyHeaders(httpRequest.Headers);

                if (httpRequest.Content != null)
                {
                    requestMessage.CopyHeaders(httpRequest.Content.Headers);
                }
            }
            return requestMessage;
        }

        public static HttpResponseMessageWrapper CreateRestResponseMessageWrapper(this System.Net.Http.HttpResponseMessage httpResponse, string content)
        {
            // The body text comes from the caller rather than from httpResponse.Content, so the
            // wrapper holds whatever text the caller has already read.
            var responseMessage = new HttpResponseMessageWrapper(httpResponse.StatusCode, httpResponse.ReasonPhrase, content);

            if (httpResponse != null)
            {
                responseMessage.CopyHeaders(httpResponse.Headers);

                if (httpResponse.Content != null)
                {
                    responseMessage.CopyHeaders(httpResponse.Content.Headers);
                }
            }
            return responseMessage;
        }
    }

}
