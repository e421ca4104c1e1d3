using System;
using System.IO;
using System.Text;

namespace Bellanex.RestClient
{
    /// <summary>
    /// A request body as a stream of its UTF-8 bytes; a null content type means JSON.
    /// </summary>
    public class RequestContent : IDisposable
    {
        private readonly string _ContentType;

        public RequestContent(string content, string contentType)
        {
            RequestSummary = content;
            _ContentType = contentType;
            if (content != null)
            {
                RequestStream = new MemoryStream(Encoding.UTF8.GetBytes(content));
            }
        }

        public Stream RequestStream { get; private set; }

        public string ContentType => _ContentType ?? "application/json; charset=utf-8";

        /// <summary>
        /// The content text, which RestOperationException keeps.
        /// </summary>
        public string RequestSummary { get; private set; }

        public void Dispose()
        {
            RequestStream?.Dispose();
        }
    }

}
