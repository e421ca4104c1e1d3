using System;

namespace Bellanex.RestClient
{
    /// <summary>
    /// A request that is about to be sent; the caller that gets it in a result disposes it.
    /// </summary>
    public interface IHttpRequestMessage : IDisposable
    {
        IHttpRequestHeaders Headers { get; }
    }

}
