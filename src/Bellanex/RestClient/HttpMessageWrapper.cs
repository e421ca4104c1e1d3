using System;
using System.Collections.Generic;

namespace Bellanex.RestClient
{
    /// <summary>
    /// A copy of a message's headers and body text that outlives the message.
    /// </summary>
    public class HttpMessageWrapper
    {
        public IDictionary<string, IEnumerable<string>> Headers { get; } = new Dictionary<string, IEnumerable<string>>(StringComparer.OrdinalIgnoreCase);
        public string Content { get; protected set; }
    }

}
