/*
 * Moves update files with plain file-system copies, supplying the transfer hooks of TransfererBase
 * for paths that can be reached locally. Download and Upload both end in File.Copy with overwrite,
 * after ConvertUriToLocalPath turns any absolute URI into a local path, so the same copy serves
 * both directions. Source paths are resolved against ConnectionSettings.SourceBasePath unless they
 * point at settings or temp locations, and deletion and existence checks work directly on files or
 * folders. CustomInstallerSettings builds the installer command line that carries the connection
 * details to a client.
 */
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.FileTransferObjects;
using System;
using System.IO;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
	public class CopyTransferer : TransfererBase, ITransferer
	{
		public CopyTransferer(ConnectionSettings connectionsettings, PathType sourceType, PathType destinationType, bool checksumValidation, Compressor compressor)
			: base(connectionsettings, sourceType, destinationType, checksumValidation, compressor)
		{
		}

		public override string CustomInstallerSettings(ClientSettings clientSettings)
		{
			var conSettings = this.ConnectionSettings;
			// A missing ConnectionSettings is replaced by a new default instance so the format
			// call below still has values to read.
			if (conSettings == null)
				conSettings = new ConnectionSettings();

			// Password and user name go through Compressor.Default's encryption engine before
			// being written into the command line; the connection type is written as its integer
			// value and MultipleConnectionPath is always empty.
			var result = string.Format("SDUpdater.msi /qb /l* log.txt SourceUrl=\"{0}\" SourcePassword=\"{1}\" SourceUserName=\"{2}\" RunOnce=\"{3}\" Encrypted=\"{4}\" ProcValidation=\"{5}\" ConnectionType={6} MultipleConnectionPath=\"\"",
												conSettings.UriString, Compressor.Default.EncryptionEngine.EncryptString(conSettings.Password), Compressor.Default.EncryptionEngine.EncryptString(conSettings.UserName), clientSettings.RunOnce,
												conSettings.Encrypted, clientSettings.ProcessValidationEnabled, (int)conSettings.ConnectionType);
			
			return result;
		}

		#region ITransferer Members
		string ConvertUriToLocalPath(string path)
		{
			Uri pathUri = null;
			if (Uri.TryCreate(path, UriKind.Absolute, out pathUri))
				return pathUri.LocalPath;

			return path;
		}

		protected override void Initialize()
		{
			// Nothing to do but from the interface we have to 
		}

		protected override void Download(string source, string destination)
		{
			// The final true overwrites an existing destination file instead of throwing.
			File.Copy(ConvertUriToLocalPath(source), ConvertUriToLocalPath(destination), true);
		}

		protected override void Upload(string source, string destination)
		{
			// Upload reuses the same copy, since both ends are file-system paths.
			Download(source, destination);
		}

		protected override void CreateSubDirectoriesOnServer(string localPath)
		{
			// Not needed for the moment
		}
		protected override void CreateSubDirectoriesOnServer(Uri destinationUri)
		{
			// Only the destination's parent folder is created; Directory.CreateDirectory also
			// creates any missing ancestors.
			var directory = System.IO.Path.GetDirectoryName(destinationUri.LocalPath);
			if (!System.IO.Directory.Exists(directory))
				System.IO.Directory.CreateDirectory(directory);
		}

		protected override string ReturnPathFromFileObjectByPathtype(UpdaterFile updaterFile, PathType pathType)
		{
			switch (pathType)
			{
				case PathType.DestinationFolder:
				case PathType.CacheFolder:
				case PathType.CustomFolderUpload:
				case PathType.CustomFolderDownload:
					return base.ReturnPathFromFileObjectByPathtype(updaterFile, pathType);
				case PathType.SourceFolder:
					// Settings files and files based in the system temp folder keep the base class
					// path; every other source file is taken from the connection's SourceBasePath
					// joined with its raw relative path.
					if (updaterFile.SourceBasePath.Contains("settings") || updaterFile.SourceBasePath.Equals(System.IO.Path.GetTempPath()) || updaterFile.SourceRawPath.Contains("settings"))
						return base.ReturnPathFromFileObjectByPathtype(updaterFile, pathType);
					else return System.IO.Path.Combine(this.ConnectionSettings.SourceBasePath, updaterFile.SourceRawPath);
				default:
					return string.Empty;
			}
		}

		protected override void Delete(string destination)
		{
			var directoryPath = ConvertUriToLocalPath(destination);
			// Directory.Delete without the recursive flag succeeds only on an empty folder and
			// throws otherwise.
			if (System.IO.Directory.Exists(directoryPath))
				System.IO.Directory.Delete(directoryPath);
			if (System.IO.File.Exists(directoryPath))
				System.IO.File.Delete(directoryPath);
		}

		protected override bool CheckIfFileOrDirectoryExists(string currentDirectoryRelativePath)
		{
			return System.IO.Directory.Exists(currentDirectoryRelativePath) || System.IO.File.Exists(currentDirectoryRelativePath);
		}
		protected override void TryDeleteContainingFolder(string filePath)
		{
			try
			{
				var parent = System.IO.Directory.GetParent(filePath);
				// The folder is removed only when it holds no files; exceptions, including the one
				// from a folder that still has subfolders, are logged and not rethrown.
				if (parent.Exists && parent.GetFiles().Length == 0)
					parent.Delete();
			}
			catch (Exception ex)
			{
				Logging.SharedLogger.Instance.WriteError(ex);
			}

		}
		#endregion
	}
}
