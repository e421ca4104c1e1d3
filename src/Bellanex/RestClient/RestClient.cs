/*
 * Sends HTTP requests to versioned API paths under a base URI and returns an HttpOperationResponse
 * whose Body comes from a caller-supplied handler chosen by status code. The string overloads wrap
 * the body in RequestContent and forward to the RequestContent overload, and the blocking methods
 * wait on the async ones. The core method builds the URL, applies the Host and custom headers,
 * attaches the body stream, and lets Credentials process the request. It then sends through the
 * shared HttpClient, and either throws RestOperationException for a status with no handler or
 * passes the body to the matching handler as a string or a stream.
 */
using Bellanex.RestClient.Serialization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Bellanex.RestClient
{
    public class RestClient : IRestClient
    {
        public Uri BaseUri { get; set; }
        /// <summary>
        /// When not blank, this overrides the Host header of each request.
        /// </summary>
        public string HostName { get; set; }
        public JsonSerializerSettings SerializationSettings { get; private set; }

        public JsonSerializerSettings DeserializationSettings { get; private set; }

        /// <summary>
        /// Optional; when set, it receives each request after headers and content are attached and
        /// before the request is sent.
        /// </summary>
        public HttpClientCredentials Credentials { get; set; }
        /// <summary>
        /// Created once in the constructor and reused for every request; the setter can replace it.
        /// </summary>
        public System.Net.Http.HttpClient HttpClient { get; set; }
        public RestClient(Uri baseUri)
        {

            if (baseUri == null)
            {
                throw new ArgumentNullException("baseUri");
            }
            BaseUri = baseUri;

            HttpClient = new System.Net.Http.HttpClient();
        }
       
        public HttpOperationResponse<object> SendRequestWithHttpMessages(string apiName, string apiVersion, string method,
            Dictionary<string, string> queryParameters, string requestContent,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Blocks on .Result, so exceptions from the async path arrive wrapped in
            // AggregateException.
            return SendRequestWithHttpMessagesAsync(apiName, apiVersion, method, queryParameters, requestContent, responseHandlers, customHeaders, cancellationToken).Result;
        }

        public HttpOperationResponse<object> SendRequestWithHttpMessages(string apiName, string apiVersion, string method,
            Dictionary<string, string> queryParameters, RequestContent requestContent,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return SendRequestWithHttpMessagesAsync(apiName, apiVersion, method, queryParameters, requestContent, responseHandlers, customHeaders, cancellationToken).Result;
        }
        public async Task<HttpOperationResponse<object>> SendRequestWithHttpMessagesAsync(string apiName, string apiVersion, string method,
            Dictionary<string, string> queryParameters, string requestContent, 
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The RequestContent is disposed only after the awaited send and handling have
            // finished.
            using (var requestContentStream = new RequestContent(requestContent, null))
            {
                // Call SendRequestWithHttpMessagesAsync with RequestContent
                return await this.SendRequestWithHttpMessagesAsync(apiName, apiVersion, method, queryParameters, requestContentStream, responseHandlers, customHeaders, cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<HttpOperationResponse<object>> SendRequestWithHttpMessagesAsync(string apiName, string apiVersion, string method,
            Dictionary<string, string> queryParameters, RequestContent requestContent,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The name, version and handler map are required; the query, content and header
            // arguments may be null.
            if (apiName == null)
            {
                throw new ArgumentNullException("apiName");
            }
            if (apiVersion == null)
            {
                throw new ArgumentNullException("apiVersion");
            }
            if (responseHandlers == null)
            {
                throw new ArgumentNullException("responseHandlers");
            }

            // Construct URL
            var baseUrl = this.BaseUri.AbsoluteUri;
            var apiUrl = new Uri(new Uri(baseUrl + (baseUrl.EndsWith("/", System.StringComparison.InvariantCulture) ? "" : "/")), "api/v{api-version}/" + apiName).ToString();
            // The version is data-escaped, so 1.0 gives /api/v1.0/orders.
            apiUrl = apiUrl.Replace("{api-version}", Uri.EscapeDataString(apiVersion));
            if (queryParameters != null && queryParameters.Count() > 0)
            {
                var queryParametersList = new List<string>();
                foreach (var item in queryParameters)
                {
                    // Only values are escaped and keys are used as given, so {q: "a b"} gives
                    // ?q=a%20b; a null value makes EscapeDataString throw.
                    queryParametersList.Add(item.Key + "=" + Uri.EscapeDataString(item.Value));
                }
                if (queryParametersList.Count > 0)
                {
                    apiUrl += "?" + string.Join("&", queryParametersList);
                }
            }

            // Create HttpClient request message.
            var httpWebRequest = new System.Net.Http.HttpRequestMessage();
            httpWebRequest.Method = new HttpMethod(method);
            httpWebRequest.RequestUri = new Uri(apiUrl);

            // The wrapper and httpWebRequest are the same message, so changes made through either
            // one affect what is sent.
            var _httpRequest = new HttpRequestMessage(httpWebRequest);

            if (!string.IsNullOrWhiteSpace(HostName))
            {
                httpWebRequest.Headers.Host = this.HostName;
            }

            // Set Headers
            if (customHeaders != null)
            {
                foreach (var header in customHeaders)
                {
                    // Removing first makes a custom header replace any existing value, including a
                    // Host set just above, instead of adding to it.
                    _httpRequest.Headers.RemoveHeader(header.Key);
                    _httpRequest.Headers.AddHeader(header.Key, header.Value);
                }
            }
            // A missing or zero-length stream sends no content at all; reading Length requires a
            // seekable stream.
            if (requestContent != null && requestContent.RequestStream != null && requestContent.RequestStream.Length > 0)
            {
                // 32768 is the buffer size in bytes that StreamContent uses when copying the
                // stream out.
                httpWebRequest.Content = new StreamContent(requestContent.RequestStream, 32768);
                if (requestContent.ContentType != null)
                {
                    // Parse throws FormatException for a malformed media type.
                    httpWebRequest.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(requestContent.ContentType);
                }
            }

            // Set Credentials
            if (Credentials != null)
            {
                // Cancellation is checked before the credentials step and again before sending, so
                // a cancelled token stops the request before any network call.
                cancellationToken.ThrowIfCancellationRequested();
                Credentials.ProcessHttpRequest(_httpRequest);
            }

            // Send Request
            cancellationToken.ThrowIfCancellationRequested();
            // SendAsync completes for any status code; an error status does not throw here and is
            // handled by the handler lookup below.
            var httpWebResponse = await HttpClient.SendAsync(httpWebRequest, cancellationToken).ConfigureAwait(false);
            var _httpResponse = new Bellanex.RestClient.HttpResponseMessage(httpWebResponse);
            var _statusCode = _httpResponse.StatusCode;
            cancellationToken.ThrowIfCancellationRequested();
            string _responseContent = null;

            // The status is compared as an int, so a 404 with handlers only for 200 and 201 throws
            // RestOperationException carrying wrappers of the request and of the response with its
            // body text.
            if (!responseHandlers.ContainsKey((int)_statusCode))
            {
                RestOperationException ex = new RestOperationException(string.Format(CultureInfo.InvariantCulture, "Operation returned an invalid status code '{0}'", _statusCode));
                _responseContent = await _httpResponse.ReadContentAsStringAsync().ConfigureAwait(false);
                // The request wrapper gets the RequestSummary text instead of the stream, or null
                // when there is no content.
                ex.Request = httpWebRequest.CreateRestRequestMessageWrapper(requestContent?.RequestSummary);
                ex.Response = httpWebResponse.CreateRestResponseMessageWrapper(_responseContent);
                // The exception keeps only the wrapper copies, so both messages can be disposed
                // before the throw.
                _httpRequest.Dispose();
                if (_httpResponse != null)
                    _httpResponse.Dispose();
                throw ex;
            }

            // Create Result
            var _result = new HttpOperationResponse<object>();
            // On success neither message is disposed here; both leave inside the result.
            _result.Request = _httpRequest;
            _result.Response = _httpResponse;

            if (responseHandlers != null)
            {
                // Deserialize Response
                foreach (var handler in responseHandlers)
                {
                    // Dictionary keys are unique, so at most one handler matches and runs.
                    if ((int)_statusCode == handler.Key)
                    {
                        // Item1 picks how the body is handed over: string reads the full text,
                        // Stream passes the content stream, and any other type throws.
                        if (handler.Value.Item1 == typeof(string))
                        {
                            // The handler gets the body as a string; handler errors other than
                            // JsonException pass through once the messages are disposed.
                            _responseContent = await _httpResponse.ReadContentAsStringAsync().ConfigureAwait(false);
                            try
                            {
                                _result.Body = handler.Value.Item2(_responseContent);
                            }
                            catch (Exception ex)
                            {
                                _httpRequest.Dispose();
                                if (_httpResponse != null)
                                    _httpResponse.Dispose();
                                if (!(ex is JsonException))
                                    throw;
                                // Only a JsonException is wrapped, with the raw response text
                                // attached; other errors are rethrown unchanged.
                                throw new SerializationException("Unable to deserialize the response.", _responseContent, ex);
                            }
                        }
                        else if (handler.Value.Item1 == typeof(Stream))
                        {
                            try
                            {
                                // On this path _responseContent is still null, so a
                                // SerializationException thrown here carries no body text.
                                _result.Body = handler.Value.Item2(await _httpResponse.GetContentStreamAsync().ConfigureAwait(false));
                            }
                            catch (Exception ex)
                            {
                                _httpRequest.Dispose();
                                if (_httpResponse != null)
                                    _httpResponse.Dispose();
                                if (!(ex is JsonException))
                                    throw;
                                throw new SerializationException("Unable to deserialize the response.", _responseContent, ex);
                            }
                        }
                        else
                        {
                            // The caller never gets the messages, so both are disposed first.
                            _httpRequest.Dispose();
                            _httpResponse.Dispose();
                            throw new Exception("Unknown Type of ResponseHandler");
                        }
                    }
                }
            }
            return _result;
        }
    }

}
