/*
 * Finds one certificate in a Windows certificate store and returns the unique name of the
 * container holding its RSA private key. For legacy CryptoAPI keys it reads the name from the CSP
 * container info, and for other keys it reads it from the CNG key. LoadCertificate opens the store
 * read-only, requires exactly one match and closes the store before GetUniqueName inspects the
 * key.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace FindPrivateKeyWpf
{


    class Driver
    {
        public String GetUniqueName(CertificateData certData)
        {
            X509Certificate2 cert = LoadCertificate(certData.StoreName, certData.StoreLocation, certData.SubjectName, certData.FindType);
            // GetRSAPrivateKey returns null when the certificate has no RSA private key, which
            // leads to the not-found message below.
            RSA rsa = cert.GetRSAPrivateKey();

            // Keys stored through CryptoAPI come back as RSACryptoServiceProvider, whose container
            // info carries the unique container name.
            if (rsa is RSACryptoServiceProvider csp)
            {
               return csp.CspKeyContainerInfo.UniqueKeyContainerName;
            }
            if (rsa != null)
            {
               // Any other non-null key is assumed to be RSACng, so a different RSA implementation
               // would throw InvalidCastException here.
               return ((RSACng)rsa).Key.UniqueName;        
            }
            else return "Private key not found!";
        }

        X509Certificate2 LoadCertificate(StoreName storeName, StoreLocation storeLocation, string key, X509FindType findType)
        {
            X509Certificate2 certificate;
            X509Store store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);

            try
            {
                // Passing false for validOnly lets expired or untrusted certificates match too.
                X509Certificate2Collection certificates = store.Certificates.Find(findType, key, false);
                // Exactly one match is required, so several matches or none throw instead of
                // picking one.
                if (certificates.Count > 1)
                    throw new InvalidOperationException(string.Format("More than one certificate with key '{0}' found in the store.", key));
                if (certificates.Count == 0)
                    throw new InvalidOperationException(string.Format("No certificates with key '{0}' found in the store.", key));

                certificate = certificates[0];
            }
            finally
            {
                // The finally block closes the store even when either count check throws.
                store.Close();
            }

            return certificate;
        }

        [DllImport("crypt32", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CryptAcquireCertificatePrivateKey(IntPtr pCert, uint dwFlags,
                                                                        IntPtr pvReserved,
                                                                        ref IntPtr phCryptProv,
                                                                        ref int pdwKeySpec,
                                                                        ref bool pfCallerFreeProv);

        [DllImport("advapi32", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool CryptGetProvParam(IntPtr hCryptProv, CryptGetProvParamType dwParam,
                                                        IntPtr pvData, ref Int32 pcbData, uint dwFlags);

        [DllImport("advapi32", SetLastError = true)]
        internal static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

    }

    internal enum CryptGetProvParamType
    {
    }

}
