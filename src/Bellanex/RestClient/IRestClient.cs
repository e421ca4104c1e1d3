/*
 * Declares JSON serializer settings and one send in a blocking form and a task-returning form,
 * each taking the API name, version, HTTP method, query values, body text and status-code
 * handlers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Bellanex.RestClient
{
    /// <summary>
    /// The client that RestClientExtensions builds its GET and POST shortcuts on.
    /// </summary>
    public interface IRestClient
    {
        JsonSerializerSettings SerializationSettings { get; }

        /// <summary>
        /// Each handler entry pairs the type the handler takes, which is string or Stream in the
        /// tests, with a function that produces Body; the tests find that this blocking form wraps
        /// failures in AggregateException.
        /// </summary>
        HttpOperationResponse<object> SendRequestWithHttpMessages(string apiName, string apiVersion, string method,
            Dictionary<string, string> queryParameters, string requestContent,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));

        Task<HttpOperationResponse<object>> SendRequestWithHttpMessagesAsync(string apiName, string apiVersion, string method,
            Dictionary<string, string> queryParameters, string requestContent,
            Dictionary<int, Tuple<Type, Func<object, object>>> responseHandlers, Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken));
    }

}
