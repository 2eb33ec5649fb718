/*
 * Downloads single files from a SharePoint site through its Copy web service, using the running
 * process's Windows credentials. The constructor builds the service endpoint from the source URL
 * and picks the HTTP or HTTPS client configuration. Download fetches the whole file in one GetItem
 * call and writes the returned bytes locally. Upload, delete and directory calls do nothing, and
 * existence checks always answer true.
 */
using System;
using System.IO;
using BRINENOR.Updater.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Resources;
using System.Security.Principal;
using System.Net;
using System.ServiceModel;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using BRINENOR.Updater.CommonLibrary.SharePoint;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    public class SP2010WSTransferer : TransfererBase
    {
        private const int MaxBufferSize = 1024 * 100 * 1024;
        private const string WS2010CopyUri = "/_vti_bin/Copy.asmx";
        private CopySoapClient client;

        #region Constructors        
        public SP2010WSTransferer(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, bool checksumValidation, Compressor compressor)
            : base(connectionsettings, sourceType, destinationType, checksumValidation, compressor)
        {
            Uri sourceURI = null;
            string copyEndPoint = null;
            if (Uri.TryCreate(connectionsettings.SourceURL, UriKind.Absolute, out sourceURI))
            {
                copyEndPoint = sourceURI.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped) + WS2010CopyUri;
            }
            else
            {
                throw new ArgumentException("Source Uri is not valid. (" + connectionsettings.SourceURL + ")");
            }

            // Endpoint configurations are picked by name: "SecureCopySoap" for https and
            // "CopySoap" for anything else.
            if (sourceURI.Scheme == Uri.UriSchemeHttps)
            {
                client = new CopySoapClient("SecureCopySoap", new EndpointAddress(copyEndPoint));
            }
            else
            {
                client = new CopySoapClient("CopySoap", new EndpointAddress(copyEndPoint));
            } 
            
            // Authenticates as the current Windows identity and lets the service impersonate it.
            client.ClientCredentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
            client.ClientCredentials.Windows.AllowedImpersonationLevel = TokenImpersonationLevel.Impersonation;

            // Adds a handler to the process-wide certificate callback each time an instance is
            // built; the handler accepts a server certificate only when there are no SSL policy
            // errors.
            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion

        #region Implementation - Override

        protected override void Initialize()
        {            
        }

        protected override void Download(string source, string destination)
        {
            // Turns backslashes into forward slashes, so "sites\a\f.msi" is sent as
            // "sites/a/f.msi".
            var sourceFixed = source.Replace( "\\" ,"/" );

            OnProgressChanged(new TransferProgressEventArgs(
                String.Format(SDResourceProvider.Instance .UpdateResourceText .SP2010EndPointWithParam, client.Endpoint.Address)));
            OnProgressChanged(new TransferProgressEventArgs(
                String.Format(SDResourceProvider.Instance .UpdateResourceText .SP2010FileSourceWithParam, sourceFixed, destination))); 

            FieldInformation[] info;
            byte[] content;
            // GetItem returns the file's fields and raw bytes in one response; any nonzero code
            // aborts before anything is written locally.
            uint getItemResult = client.GetItem(sourceFixed, out info, out content);
            if (getItemResult != 0)
            {
                throw new InvalidOperationException("Unable to download file:" + sourceFixed + ". Error code: " + getItemResult);
            }

            // Runs only after a zero result, so the reported code is always 0.
            OnProgressChanged(new TransferProgressEventArgs(
                String.Format(SDResourceProvider.Instance .UpdateResourceText .SP2010ResultWithParam, getItemResult)));
            string contentLength = content == null ? "null" : content.Length.ToString();
            OnProgressChanged(new TransferProgressEventArgs(
                String.Format(SDResourceProvider.Instance .UpdateResourceText .SP2010FileSizeWithParam, contentLength)));

            // A zero code with no content is still treated as a missing file and rejected here.
            if (content == null)
            {
                throw new InvalidOperationException("Cannot find file: " + sourceFixed);
            }

            using (FileStream sw = new FileStream(destination, FileMode.Create, FileAccess.Write))
            {
                sw.Write(content, 0, content.Length);
            }
        }

        #endregion

        #region Implementation - Override - IDispose
        /// <summary>
        /// Runs the base cleanup first, then closes the client and clears the field so a second
        /// dispose skips it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        #endregion        
              
        #region Methods


        private string ConvertUriToLocalPath(string path)
        {
            Uri uri = null;
            if (Uri.TryCreate(path, UriKind.Absolute, out uri))
            {
                return uri.LocalPath;
            }
            return path;
        }

        /// <summary>
        /// Builds the installer command line for this connection type, with basic UI and full
        /// logging to log.txt. Falls back to default ConnectionSettings when none are set and
        /// passes no user name or password.
        /// </summary>
        public override string CustomInstallerSettings(ClientSettings clientSettings)
        {
            ConnectionSettings connectionSettings = this.ConnectionSettings;
            
            if (connectionSettings == null)
            {
                connectionSettings = new ConnectionSettings();
            }

            return string.Format(@"SDUpdater.msi /qb /l* log.txt SourceUrl=""{0}"" RunOnce=""{1}"" Encrypted=""{2}"" ProcValidation=""{3}"" ConnectionType=""{4}"" MultipleConnectionPath=""""",
                connectionSettings.UriString, clientSettings.RunOnce, connectionSettings.Encrypted, clientSettings.ProcessValidationEnabled, (int)connectionSettings.ConnectionType);
        }

        #endregion
        /// <summary>
        /// Upload, Delete and the Uri overload of directory creation return without doing anything
        /// for this transferer.
        /// </summary>
        protected override void Upload(string source, string destination)
        {
            //do nothing
        }

        protected override void CreateSubDirectoriesOnServer(string localPath)
        {
            throw new NotImplementedException();
        }

        protected override void CreateSubDirectoriesOnServer(Uri destinationUri)
        {
            //do nothing
        }

        protected override void Delete(string destination)
        {
            //do nothing
        }

        protected override bool CheckIfFileOrDirectoryExists(string currentDirectoryRelativePath)
        {
            return true;
        }
    }
}
