/*
 * Merges the parts of one Open Packaging Conventions package into another, writing only the parts
 * that are new or whose content differs. Inject opens the output package read/write and the input
 * read-only, and collects every input part. It keeps the parts missing from the output or with a
 * different checksum, and ReplaceFiles then deletes and recreates each kept part with the input's
 * content type and bytes. Both packages stay open in fields after Inject, so Dispose must be
 * called to close them, which is when the output changes are saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;

namespace BRINENOR.Updater.CommonLibrary.FileTransferObjects
{
	public class PackageInjector :IDisposable
	{
		#region constants
		public const BRINENOR.Updater.FileTransferObjects.PathType SupportedPathType = Updater.FileTransferObjects.PathType.DestinationFolder;
		public static readonly string[] SupportedFiles = new string[] { };
		#endregion
		private Package packageOutput;
		private Package packageInput;
		private string inputPackagePath;
		private string outputPackagePath;

		public PackageInjector(string inputPackagePath, string outputPackagePath)
        {
			this.inputPackagePath = inputPackagePath;
			this.outputPackagePath = outputPackagePath;
		}

		public bool Inject()
		{
			// A missing output package makes Inject return false before either package is opened.
			if (!File.Exists(this.outputPackagePath))
				return false;

			packageOutput = Package.Open(this.outputPackagePath, FileMode.Open, FileAccess.ReadWrite);
			packageInput = Package.Open(this.inputPackagePath, FileMode.Open, FileAccess.Read);

			// Input parts whose URI also exists in the output, unioned with the remaining input
			// parts, give back the whole input part set; the actual change test happens in
			// GetChangedFiles.
			var partsToModify = packageInput.GetParts().Join(packageOutput.GetParts(), part => part.Uri, part => part.Uri, (partIn, partOut) => partIn);
			var newParts = packageInput.GetParts().Except(partsToModify);

			var allNewFiles = partsToModify.Union(newParts);
			
			return UpdatePackageFile(allNewFiles);
		}

		private bool UpdatePackageFile(IEnumerable<PackagePart> parts)
		{
			// Returns false when no part is new or changed, leaving the output package untouched.
			var changedFilesUri = this.GetChangedFiles(parts);
			if (changedFilesUri.Count() == 0)
				return false;

			this.ReplaceFiles(changedFilesUri);
			return true;
		}

		private void ReplaceFiles(IEnumerable<PackagePart> changedFilesUri)
		{
			foreach (var part in changedFilesUri)
			{
				Console.WriteLine("Replacing " + part.Uri.ToString());
				// A part is deleted and recreated rather than written over, so the input's content
				// type and a fresh stream replace the old ones.
				if (packageOutput.PartExists(part.Uri))
					packageOutput.DeletePart(part.Uri);

				var newPackagePart = packageOutput.CreatePart(part.Uri, part.ContentType);

				CopyStream(part.GetStream(), newPackagePart.GetStream());
			}
		}

		private IEnumerable<PackagePart> GetChangedFiles(IEnumerable<PackagePart> parts)
		{
			IList<PackagePart> list = new List<PackagePart>();
			foreach (var part in parts)
			{
				var checksumIn = string.Empty;
				var checksumOut = string.Empty;

				var uri = part.Uri;
				
				if (!packageOutput.PartExists(part.Uri))
				{
					list.Add(part);
					continue;
				}

				// Parts present in both packages are compared by HelperFunctions.CheckSum over
				// their streams; equal checksums leave the part out of the list.
				using (Stream inStream = part.GetStream(FileMode.Open, FileAccess.Read))
				using (Stream outStream = packageOutput.GetPart(uri).GetStream(FileMode.Open, FileAccess.ReadWrite))
				{
					checksumIn = HelperFunctions.CheckSum(inStream);
					checksumOut = HelperFunctions.CheckSum(outStream);
					if (checksumIn != checksumOut)
						list.Add(part);
				}
			}
			return list;
		}

        public void Dispose()
        {
            if (this.packageInput != null)
            {
                packageInput.Close();
                packageInput = null;
            }

            if (this.packageOutput != null)
            {
                packageOutput.Close();
                packageOutput = null;
            }
        }
		private static void CopyStream(Stream source, Stream target)
		{
			// Copies in 4096-byte chunks and closes both streams when done, so callers must not
			// use them afterwards.
			const int bufSize = 0x1000;
			byte[] buf = new byte[bufSize];
			int bytesRead = 0;
			while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
				target.Write(buf, 0, bytesRead);
			source.Close();
			target.Close();
		}
	}
}
