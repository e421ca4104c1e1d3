namespace Bellanex.RestClient
{
    /// <summary>
    /// Handed in by the caller; RestClient calls it once the headers and the body of a request
    /// are set.
    /// </summary>
    public abstract class HttpClientCredentials
    {
        public abstract void ProcessHttpRequest(IHttpRequestMessage request);
    }

}
