/*
 * Turns a connection's settings into a concrete ITransferer. CreateTransferer first chooses by
 * ConnectionType and sends every other type to SelectStandardTransferer, which chooses by the
 * SourceType string. Each transferer gets the same five arguments unchanged.
 */
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.FileTransferObjects;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
    /// <summary>
    /// Picks the transferer for a connection.
    /// </summary>
    public class FiletransfererFactory
    {
        /// <summary>
        /// The PathType arguments and compressor are only forwarded. The standard choice reads
        /// connectionsettings.SourceType, not the sourceType parameter.
        /// </summary>
        public ITransferer CreateTransferer(ConnectionSettings connectionsettings, PathType sourceType,
                                            PathType destinationType, bool checksumValidation, Compressor compressor = null)
        {
            // SharePoint and Azure are chosen by connection type before the source type string is
            // looked at.
            switch (connectionsettings.ConnectionType)
            {
                case ConnectionType.SharePointWS:
                    return new SP2010WSTransferer(connectionsettings, sourceType,
                                                  destinationType, checksumValidation, compressor);
                case ConnectionType.Azure:
                    return new AzureTransferer(connectionsettings, sourceType,
                                                  destinationType, checksumValidation, compressor);
                default:
                    // Every ConnectionType other than SharePointWS and Azure ends up here. For
                    // example, SourceType "https" yields SocketTransfererHttp.
                    return SelectStandardTransferer(connectionsettings, sourceType, destinationType, checksumValidation, compressor);

            }
        }
        
        /// <summary>
        /// Static because it reads only its arguments.
        /// </summary>
        private static ITransferer SelectStandardTransferer(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, bool checksumValidation, Compressor compressor)
        {
            // The source type is compared upper-cased, so "ftp" and "FTP" match. An unrecognised
            // value returns null, and callers must handle that.
            switch (connectionsettings.SourceType.ToUpper())
                {
                    case "NETWORK":
                        return new CopyTransferer(connectionsettings, sourceType,
                                                  destinationType, checksumValidation, compressor);
                    case "FTP":
                    // The plain and secure FTP variants share one transferer class.
                    case "FTPS":
                        return new SocketTransfererFtp(connectionsettings, sourceType,
                                                  destinationType, checksumValidation, compressor);
                    case "HTTP":
                    // HTTP and HTTPS likewise share one class.
                    case "HTTPS":
                        return new SocketTransfererHttp(connectionsettings, sourceType,
                                                  destinationType, checksumValidation, compressor);

                }
            // Reached when no case matches, for example "SFTP" or an empty string.
            return null;
        }
    }
}
