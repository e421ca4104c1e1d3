/*
 * Adapts the headers of an HttpClient request message to IHttpRequestHeaders, writing straight
 * into the wrapped message so that a later send sees every change.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace Bellanex.RestClient
{
    public class HttpRequestHeaders : IHttpRequestHeaders
    {
        private readonly System.Net.Http.HttpRequestMessage _HttpWebRequest;
        public HttpRequestHeaders(System.Net.Http.HttpRequestMessage httpWebRequest)
        {
            _HttpWebRequest = httpWebRequest;
        }

        public void AddHeader(string name, string value)
        {
            // HttpRequestHeaders.Add validates the name, so a content header such as Content-Type
            // throws here instead of being added.
            _HttpWebRequest.Headers.Add(name, value);
        }

        /// <summary>
        /// Each value becomes a separate entry under the same name, and a null sequence adds
        /// nothing.
        /// </summary>
        public void AddHeader(string name, IEnumerable<string> values)
        {
            if (values != null)
            {
                foreach (var item in values)
                {
                    _HttpWebRequest.Headers.Add(name, item);
                }
            }
        }
        public void RemoveHeader(string name)
        {
            _HttpWebRequest.Headers.Remove(name);
        }
    }

}
