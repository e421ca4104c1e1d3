namespace Bellanex.RestClient
{
    /// <summary>
    /// The outcome of a request: both messages, which the caller disposes, and what the handler
    /// returned.
    /// </summary>
    public class HttpOperationResponse<T>
    {
        public IHttpRequestMessage Request { get; set; }
        public IHttpResponseMessage Response { get; set; }
        public T Body { get; set; }
    }

}
