/*
 * Adds GET and POST shortcuts on IRestClient, each in a blocking form and an async form, that fill
 * in the method name and body before calling the client's SendRequestWithHttpMessages methods. GET
 * sends no body. POST serializes the request object to JSON with the client's
 * SerializationSettings and sends no query parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Bellanex.RestClient
{
    public static class RestClientExtensions
    {
        public static HttpOperationResponse<object> SendGetRequestWithHttpMessages(this IRestClient client, string apiName, string apiVersion, Dictionary<string, string> queryParameters,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The (string) cast selects the string-content overload, since a bare null would match
            // both the string and the RequestContent overloads.
            return client.SendRequestWithHttpMessages(apiName, apiVersion, "GET", queryParameters, (string)null, responseHandlers, customHeaders, cancellationToken);
        }

        public static Task<HttpOperationResponse<object>> SendGetRequestWithHttpMessagesAsync(this IRestClient client, string apiName, string apiVersion, Dictionary<string, string> queryParameters,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // As with the blocking form, the cast fixes the overload, and the client's task is
            // returned unchanged.
            return client.SendRequestWithHttpMessagesAsync(apiName, apiVersion, "GET", queryParameters, (string)null, responseHandlers, customHeaders, cancellationToken);
        }

        public static HttpOperationResponse<object> SendPostRequestWithHttpMessages<T>(this IRestClient client, string apiName, string apiVersion, T req,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var requestContent = default(string);
            // A null req passes a null string on, so no body is serialized.
            if (req != null)
            {
                requestContent = Serialization.SafeJsonConvert.SerializeObject(req, client.SerializationSettings);
            }
            // The query parameters are null, so POST arguments travel only in the JSON body.
            return client.SendRequestWithHttpMessages(apiName, apiVersion, "POST", null, requestContent, responseHandlers, customHeaders, cancellationToken);
        }

        public static Task<HttpOperationResponse<object>> SendPostRequestWithHttpMessagesAsync<T>(this IRestClient client, string apiName, string apiVersion, T req,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var requestContent = default(string);
            if (req != null)
            {
                requestContent = Serialization.SafeJsonConvert.SerializeObject(req, client.SerializationSettings);
            }
            // The task is returned without awaiting, so a serialization error above is thrown
            // directly to the caller rather than through the task.
            return client.SendRequestWithHttpMessagesAsync(apiName, apiVersion, "POST", null, requestContent, responseHandlers, customHeaders, cancellationToken);
        }
    }
}
