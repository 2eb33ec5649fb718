using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Resources;

namespace BRINENOR.Updater.CommonLibrary.Util
{
    /// <summary>
    /// Turns failed transfers into one exception. Its message comes from the per-application
    /// open-file texts, or from the default text when no file type is known.
    /// </summary>
    public static class FileAccessError
    {
        private class FileExtensionErrorMessages
        {
            public List<string> Extensions { get; set; }

            public string Messages { get; set; }
        }

        /// <summary>
        /// Matching uses List.Contains, which is ordinal and case-sensitive, so ".DOCX" finds no
        /// entry.
        /// </summary>
        private static readonly List<string> wordExtensions
            = new List<string> { ".dotm", ".docx", ".doc", ".dotx", ".dot" };

        private static readonly List<string> powerpointExtensions
            = new List<string> { ".pptx", ".pptm", ".ppt", ".potm", ".pot", ".ppsx", ".ppsm", ".pps", ".ppam", ".ppa" };

        /// <summary>
        /// Rebuilt on each read, so resource texts are taken at call time. DefaultErrorMessage, in
        /// contrast, is read once when the type is initialized.
        /// </summary>
        private static List<FileExtensionErrorMessages> ExtensionErrorMessages
        {
            get
            {
                return new List<FileExtensionErrorMessages>
                {
                    new FileExtensionErrorMessages { Extensions = powerpointExtensions, Messages = SDResourceProvider.Instance.UpdateResourceText.PowerPointOpenErrorMessage },
                    new FileExtensionErrorMessages { Extensions = wordExtensions, Messages = SDResourceProvider.Instance.UpdateResourceText.WordOpenErrorMessage }
                };
            }
        }

        private static readonly string DefaultErrorMessage = SDResourceProvider.Instance.UpdateResourceText.DefaultUpdateErrorMessage;

        /// <summary>
        /// Adds one line per failure with a known extension, without removing duplicates: two open
        /// .docx files give the Word text twice. No matches, or an empty sequence, give the default
        /// message.
        /// </summary>
        public static Exception GetTranslatedException(IEnumerable<TransferResult> errResults)
        {
            List<string> translatedMessages = new List<string>();
            foreach (TransferResult fileError in errResults)
            {
                var translatedErrorMessage = GetTranslatedExceptionMessage(fileError);

                if (!string.IsNullOrEmpty(translatedErrorMessage)) translatedMessages.Add(translatedErrorMessage);
            }
            var messages = DefaultErrorMessage;
            if (translatedMessages.Count > 0)
            {
                messages = string.Join(Environment.NewLine, translatedMessages);
            }
            return new Exception(messages);
        }

        private static string GetTranslatedExceptionMessage(TransferResult errResult)
        {
            // The PowerPoint list is checked first, and the first match wins.
            foreach (var extensionErrorMessage in ExtensionErrorMessages)
            {
                if (ExtensionErrorContainsFileExtension(errResult.File, extensionErrorMessage))
                {
                    return extensionErrorMessage.Messages;
                }
            }
             
            return string.Empty;
        }

        private static bool ExtensionErrorContainsFileExtension(string fileName, FileExtensionErrorMessages extensionErrorMessage)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(System.IO.Path.GetExtension(fileName)))
            {
                return false;
            }
            return extensionErrorMessage.Extensions.Contains(System.IO.Path.GetExtension(fileName));
        }
    }
}
