/*
 * Installs the certificate embedded as the PK resource, with its issuer, into the current user's
 * certificate stores. The chain is built and its elements are paired with a fixed store list: the
 * first element goes to TrustedPublisher and the second to CertificateAuthority. Any exception is
 * logged and printed to the console, not rethrown.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using BRINENOR.Updater.CommonLibrary.Logging;
using System.Linq;

namespace BRINENOR.Updater.CommonLibrary.Product
{
    public class CertificateManager
    {
        const String galranoPfxCertPWd = "<pfx-certificate-password>";

        public static void InstallCertificate()
        {
            #region certificateChain Ordering

            var chainElementOrderDictionaryL = new[]{
                    StoreName.TrustedPublisher,
                    StoreName.CertificateAuthority };

            #endregion

            try
            {
                var wantedCert = new X509Certificate2(BRINENOR.Updater.CommonLibrary.Properties.Resources.PK);

                X509Chain chain = new X509Chain();
                // The chain is used whatever Build returns; if no issuer could be resolved,
                // ChainElements holds only the certificate itself, which goes to TrustedPublisher.
                chain.Build(wantedCert);

                var chainElementCount = 0;
                foreach (var chainElement in chain.ChainElements)
                {
                    // The counter stops advancing at the end of the store list. In a three-element
                    // chain, element 0 goes to TrustedPublisher, element 1 to
                    // CertificateAuthority, and element 2 is skipped.
                    if (chainElementOrderDictionaryL.Count() > chainElementCount)
                    {
                        StoreName storeName = chainElementOrderDictionaryL[chainElementCount];
                        AddItemToStore(storeName, chainElement);
                        chainElementCount++;
                    }
                }
            }
            catch (Exception e)
            {
                SharedLogger.Instance.WriteError(e);
                Console.WriteLine(e.StackTrace);
            }
        }

        private static void AddItemToStore(StoreName storeName, X509ChainElement chainElement)
        {
            // Each certificate opens its own store. An exception here ends the loop through the
            // catch in InstallCertificate, so later elements are not added.
            X509Store store = new X509Store(storeName, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(chainElement.Certificate);
            store.Close();
        }
    }
}
