/*
 * Parses the store name, store location and find type, given as text, into certificate enum values
 * and keeps them with the search value used to find one certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace FindPrivateKeyWpf
{
    internal class CertificateData
    {
        public StoreName StoreName { get; }
        public StoreLocation StoreLocation { get; }
        public string SubjectName { get; set; }
        public X509FindType FindType { get; }

        public CertificateData(string storeName, string storeLocation, string subjectName, string findType)
        {
            SubjectName = subjectName;
            // Each parse ignores case, and a name that is not in its enum makes Enum.Parse throw.
            StoreLocation = (StoreLocation)Enum.Parse(typeof(StoreLocation), storeLocation, true);
            StoreName = (StoreName)Enum.Parse(typeof(StoreName), storeName, true);
            FindType = (X509FindType)Enum.Parse(typeof(X509FindType), findType, true);
        }
    }
}
