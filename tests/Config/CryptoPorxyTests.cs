/*
 * Checks that DES encryption changes a string and that decrypting the result gives it back, and
 * that an empty source decrypts to an empty string.
 */
using PELVILIA.Config.EncryptProxy;
using Xunit;

namespace PELVILIA.Tests.Config
{
    public class CryptoPorxyTests
    {
        [Fact]
        public void EncryptsAndDecryptsBack()
        {
            string secret = new CryptoPorxy(new ProxyTarget { Source = "serial 123" }).DESEncrypt();
            Assert.NotEqual("serial 123", secret);
            Assert.Equal("serial 123", new CryptoPorxy(new ProxyTarget { Source = secret }).DESDecrypt());
        }

        [Fact]
        public void EmptySourceDecryptsToEmpty()
        {
            Assert.Equal("", new CryptoPorxy(new ProxyTarget { Source = "" }).DESDecrypt());
        }
    }
}
