/*
 * Looks up exactly one certificate from a CertificateData and returns the unique container name of
 * its RSA private key. LoadCertificate opens the store read-only and closes it even when the
 * search throws.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace FindPrivateKeyWpf
{
    internal class KeyBrowser
    {
        public string GetUniqueName(CertificateData certData)
        {
            var cert = LoadCertificate(certData.StoreName, certData.StoreLocation, certData.SubjectName, certData.FindType);
            var privateKey = cert.GetRSAPrivateKey();
            // A CSP key exposes the name through its container info, and any other non-null key is
            // read as a CNG key.
            if (privateKey is RSACryptoServiceProvider cspKey)
            {
                return cspKey.CspKeyContainerInfo.UniqueKeyContainerName;
            }
            if (privateKey != null)
            {
                return ((RSACng)privateKey).Key.UniqueName;
            }
            return "Private key not found!";
        }

        private static X509Certificate2 LoadCertificate(StoreName storeName, StoreLocation storeLocation, string key, X509FindType findType)
        {
            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);

            try
            {
                // Because validOnly is false, expired or untrusted certificates match too, and
                // zero or several matches throw instead of picking one.
                X509Certificate2Collection certCollection = store.Certificates.Find(findType, key, false);
                if (certCollection.Count > 1)
                    throw new InvalidOperationException($"More than one certificate with key '{key}' found in the store.");
                if (certCollection.Count == 0)
                    throw new InvalidOperationException($"No certificates with key '{key}' found in the store.");

                return certCollection[0];
            }
            finally
            {
                store.Close();
            }
        }

    }
}
