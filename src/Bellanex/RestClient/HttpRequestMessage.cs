/*
 * Wraps an HttpClient request message behind IHttpRequestMessage, exposing its headers through an
 * adapter over the same message, and disposes that message when the wrapper is disposed.
 */
using System;
using System.Net.Http;

namespace Bellanex.RestClient
{
    public class HttpRequestMessage : IHttpRequestMessage, IDisposable
    {
        private readonly System.Net.Http.HttpRequestMessage _HttpWebRequest;
        private readonly HttpRequestHeaders _Headers;
        /// <summary>
        /// Set on the first dispose, so repeated Dispose calls do nothing.
        /// </summary>
        private bool disposedValue;
        public HttpRequestMessage(System.Net.Http.HttpRequestMessage httpWebRequest)
        {
            _HttpWebRequest = httpWebRequest;
            _Headers = new HttpRequestHeaders(_HttpWebRequest);
        }

        public IHttpRequestHeaders Headers => _Headers;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The wrapped message is released only on the true path, which Dispose() takes.
                if (disposing)
                {
                    _HttpWebRequest?.Dispose();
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
