/*
 * Wraps an HttpClient response message behind IHttpResponseMessage, giving its status code, a
 * header reader over the same message, and two ways to read the body. Disposing the wrapper
 * disposes the underlying response together with its content.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Bellanex.RestClient
{
    public class HttpResponseMessage : IHttpResponseMessage, IDisposable
    {
        private readonly System.Net.Http.HttpResponseMessage _HttpWebResponse;
        private readonly HttpResponseHeaders _Headers;
        private bool disposedValue;

        public HttpResponseMessage(System.Net.Http.HttpResponseMessage response)
        {
            _HttpWebResponse = response;
            _Headers = new HttpResponseHeaders(_HttpWebResponse);
        }

        public HttpStatusCode StatusCode => _HttpWebResponse.StatusCode;

        public IHttpResponseHeaders Headers => _Headers;

        /// <summary>
        /// HttpContent decodes the bytes using the charset in Content-Type when one is given.
        /// </summary>
        public Task<string> ReadContentAsStringAsync()
        {
            return _HttpWebResponse.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The stream belongs to the response content, so the response must stay undisposed for as
        /// long as the stream is read.
        /// </summary>
        public Task<Stream> GetContentStreamAsync()
        {
            return _HttpWebResponse.Content.ReadAsStreamAsync();
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The body text and body stream can no longer be read once this has run.
                    _HttpWebResponse?.Dispose();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

    }

}
