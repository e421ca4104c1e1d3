using System;

namespace Bellanex.RestClient
{
    /// <summary>
    /// Thrown for a status with no handler; keeps copies of both messages.
    /// </summary>
    public class RestOperationException : Exception
    {
        public RestOperationException(string message) : base(message)
        {
        }

        public HttpRequestMessageWrapper Request { get; set; }
        public HttpResponseMessageWrapper Response { get; set; }
    }

}
