/*
 * Tests KeyBrowser.GetUniqueName against the current user's personal certificate store, searching
 * by a subject built from a fresh GUID so that existing certificates are unlikely to match. A
 * helper adds temporary self-signed certificates without private keys, runs the assertions and
 * then removes them, so each test controls how many certificates match.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace FindPrivateKeyWpf.Tests
{
    public class KeyBrowserTests
    {
        [Fact]
        public void CertificateWithoutPrivateKeyGivesNotFound()
        {
            string subject = "FindPrivateKeyWpf-" + Guid.NewGuid();
            // One matching certificate that has no private key should give a plain message rather
            // than an exception.
            WithCertificates(subject, 1, () =>
                Assert.Equal("Private key not found!", GetUniqueName(subject)));
        }

        [Fact]
        public void LookupThrowsWhenNoneOrSeveralCertificatesMatch()
        {
            string subject = "FindPrivateKeyWpf-" + Guid.NewGuid();
            // Before any certificate is added, the lookup must throw instead of returning a
            // message.
            var none = Assert.Throws<InvalidOperationException>(() => GetUniqueName(subject));
            Assert.Equal($"No certificates with key '{subject}' found in the store.", none.Message);

            // Two certificates with the same subject make the match ambiguous.
            WithCertificates(subject, 2, () =>
            {
                var several = Assert.Throws<InvalidOperationException>(() => GetUniqueName(subject));
                Assert.Equal($"More than one certificate with key '{subject}' found in the store.", several.Message);
            });
        }

        private static string GetUniqueName(string subject)
        {
            return new KeyBrowser().GetUniqueName(new CertificateData("My", "CurrentUser", subject, "FindBySubjectName"));
        }

        // Adds count self-signed certificates (public part only) with the subject to CurrentUser\My,
        // runs the test and removes them again.
        private static void WithCertificates(string subject, int count, Action test)
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                var added = new X509Certificate2Collection();
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        using (var rsa = RSA.Create(2048))
                        {
                            var request = new CertificateRequest("CN=" + subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                            using (var withKey = request.CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1)))
                            {
                                // Reloading from RawData keeps only the public certificate and
                                // drops the key that CreateSelfSigned attached, which the
                                // not-found test depends on.
                                var cert = X509CertificateLoader.LoadCertificate(withKey.RawData);
                                store.Add(cert);
                                added.Add(cert);
                            }
                        }
                    }
                    test();
                }
                finally
                {
                    // This runs even when an assertion fails, so failed runs still remove the
                    // certificates they added.
                    store.RemoveRange(added);
                }
            }
        }
    }
}
