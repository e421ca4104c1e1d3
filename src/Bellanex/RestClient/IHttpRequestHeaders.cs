using System.Collections.Generic;

namespace Bellanex.RestClient
{
    /// <summary>
    /// The headers of a request that is about to be sent.
    /// </summary>
    public interface IHttpRequestHeaders
    {
        void AddHeader(string name, string value);

        void AddHeader(string name, IEnumerable<string> values);

        void RemoveHeader(string name);
    }

}
