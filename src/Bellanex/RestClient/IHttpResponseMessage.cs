using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Bellanex.RestClient
{
    /// <summary>
    /// A received response; the caller that gets it in a result disposes it.
    /// </summary>
    public interface IHttpResponseMessage : IDisposable
    {
        HttpStatusCode StatusCode { get; }

        IHttpResponseHeaders Headers { get; }

        Task<string> ReadContentAsStringAsync();

        Task<Stream> GetContentStreamAsync();
    }

}
