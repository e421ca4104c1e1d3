using System.Collections.Generic;

namespace Bellanex.RestClient
{
    /// <summary>
    /// The headers of a received response.
    /// </summary>
    public interface IHttpResponseHeaders
    {
        IEnumerable<string> GetHeaderValues(string name);
    }

}
