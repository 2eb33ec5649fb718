// Stand-in for the Azure blob WCF service (a hosted service that can't be had here): it speaks
// the contract 010's client uses (BlobTransferService.IBlobService, one session a client) over
// net.tcp on 127.0.0.1, and keeps each container's blobs as files under a local folder. The
// account name and storage key that Initialize receives must be the ones it was started with.
using System;
using System.IO;
using System.ServiceModel;
using BRINENOR.Azure.FileTransferer.BlobTransferService;

namespace AzureBlobService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class BlobService : IBlobService
    {
        private static string root, account, key;
        private bool signedIn;

        /// <summary>Serves <paramref name="folder"/> at <paramref name="address"/> (net.tcp://127.0.0.1:PORT/...).</summary>
        public static ServiceHost Start(string address, string folder, string accountName, string storageKey)
        {
            root = folder;
            account = accountName;
            key = storageKey;
            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 104857600 };
            binding.ReaderQuotas.MaxArrayLength = 104857600;
            // As the tests' client binding: opening, closing and sending a reply give up after 10 seconds.
            binding.OpenTimeout = binding.CloseTimeout = binding.SendTimeout = TimeSpan.FromSeconds(10);
            var host = new ServiceHost(typeof(BlobService));
            host.AddServiceEndpoint(typeof(IBlobService), binding, address);
            host.Open();
            return host;
        }

        public void Initialize(string accountName, string storageKey)
        {
            signedIn = accountName == account && storageKey == key;
        }

        public ContractResult UploadFile(string container, byte[] data, string file)
        {
            var result = new ContractResult();
            if (Refused(result))
                return result;
            string path = BlobPath(container, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            result.Result = BlobResult.Uploaded;
            return result;
        }

        public ContractDownloadResult DownloadFile(string container, string file)
        {
            var result = new ContractDownloadResult();
            if (Refused(result))
                return result;
            string path = BlobPath(container, file);
            if (!File.Exists(path))
            {
                result.Result = BlobResult.FileNotFound;
                return result;
            }
            result.Data = File.ReadAllBytes(path);
            result.Result = BlobResult.Downloaded;
            return result;
        }

        public ContractResult DeleteFile(string container, string file)
        {
            var result = new ContractResult();
            if (Refused(result))
                return result;
            string path = BlobPath(container, file);
            result.Result = File.Exists(path) ? BlobResult.Deleted : BlobResult.FileNotFound;
            File.Delete(path);
            return result;
        }

        private bool Refused(ContractResult result)
        {
            if (signedIn)
                return false;
            result.Result = BlobResult.Error;
            result.Exceptions = new[] { new ExceptionWrapper { Message = "Server failed to authenticate the request for account " + account } };
            return true;
        }

        private static string BlobPath(string container, string file)
        {
            return Path.Combine(root, container, file.Replace('\\', '/').TrimStart('/'));
        }
    }
}
