using System;

namespace Bellanex.RestClient.Serialization
{
    /// <summary>
    /// A handler could not read the response; Content is the response text, where it was read.
    /// </summary>
    public class SerializationException : Exception
    {
        public SerializationException(string message, string content, Exception innerException) : base(message, innerException)
        {
            Content = content;
        }

        public string Content { get; private set; }
    }

}
