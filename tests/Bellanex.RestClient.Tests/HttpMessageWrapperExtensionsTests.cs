/*
 * Checks that CopyHeaders appends values to a header name the wrapper already holds, keeping them
 * in call order, and that null adds nothing.
 */
using Xunit;

namespace Bellanex.RestClient.Tests
{
    public class HttpMessageWrapperExtensionsTests
    {
        [Fact]
        public void CopyHeadersAppendsToKeyAlreadyThere()
        {
            var wrapper = new HttpRequestMessageWrapper("GET", null, null);
            var first = new System.Net.Http.HttpRequestMessage();
            first.Headers.Add("X-Tag", "a");
            var second = new System.Net.Http.HttpRequestMessage();
            second.Headers.Add("X-Tag", new[] { "b", "c" });

            wrapper.CopyHeaders(first.Headers);
            wrapper.CopyHeaders(second.Headers);
            // Null must neither throw nor add or clear entries.
            wrapper.CopyHeaders(null);

            Assert.Equal(new[] { "a", "b", "c" }, wrapper.Headers["X-Tag"]);
        }
    }

}
