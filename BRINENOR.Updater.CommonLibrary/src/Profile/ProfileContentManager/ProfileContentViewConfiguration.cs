/*
 * Data contract for a profile content view: the repository connection and a list of alternate
 * repository paths, each limited to certain users. RepositorySubItem keeps its user list encrypted
 * in AuthorizedUsers, which is what gets serialized, and decrypts it on demand through
 * AuthorizedUsersClearText. CheckAuthorization matches the current Windows identity against the
 * decrypted entries.
 */
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Xml.Serialization;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileContentManager
{
    [DataContract(Namespace = "http://valrotor.example")]
    public class ProfileContentViewConfiguration
    {
        [DataContract(Namespace = "http://valrotor.example")]
        [Serializable]
        public class RepositorySubItem : IDisplayName
        {
            IEnumerable<string> authorizedUsersClearText;

            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public string Path { get; set; }

            [XmlIgnore]
            public IEnumerable<string> AuthorizedUsersClearText
            {
                get
                {
                    try
                    {
                        // Decrypts on every read. A decryption failure yields an empty list, which
                        // makes CheckAuthorization return false.
                        var list = AuthorizedUsers.Select(item =>
                            Compressor.Default.EncryptionEngine.DecryptString(item)).ToList();
                        return list;
                    }
                    catch (Exception ex)
                    {
                        SharedLogger.Instance.WriteInfo(
                            "Error decrypting user credentials, make sure that the credentials in the profileContentViews are correctly encrypted.");
                        SharedLogger.Instance.WriteError(ex);
                        return new List<string>();
                    }
                }
                set
                {
                    // Encrypts each entry and replaces AuthorizedUsers wholesale, so clear text
                    // assigned here is never stored in AuthorizedUsers.
                    authorizedUsersClearText = value;

                    var encryptedList = new List<string>();
                    foreach (var item in authorizedUsersClearText)
                    {
                        encryptedList.Add(Compressor.Default.EncryptionEngine.EncryptString(item));
                    }

                    AuthorizedUsers = encryptedList;
                }
            }

            [DataMember]
            public List<string> AuthorizedUsers { get; set; }

            public bool CheckAuthorization()
            {
                var currentIndentity = WindowsIdentity.GetCurrent();
                var currentUser = currentIndentity.Name;

                // Check LDAP and local username
                var userNames = AuthorizedUsersClearText.Where(user => user.Contains('\\')).ToList();
                if (userNames.Exists(item => string.Equals(item, currentUser, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return true;
                }

                // Check only Group names
                var currentDomain = currentUser.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                var groupNames = AuthorizedUsersClearText.Where(user => !user.Contains('\\')).ToList();

                return !string.IsNullOrEmpty(currentDomain)  && groupNames.Exists(item => string.Equals(item, currentDomain, StringComparison.InvariantCultureIgnoreCase));
            }

            [XmlIgnore]
            public string ProfileName
            {
                // Satisfies IDisplayName by reusing Name.
                get { return Name; }
            }
        }

        [DataMember]
        public ClientConnection RepositoryConnection { get; set; }

        [DataMember]
        public List<RepositorySubItem> RepositoryLocationAlternatePath { get; set; }

        /// <summary>
        /// Excluded from the data contract, so it is not serialized with the other members.
        /// </summary>
        [IgnoreDataMember]
        public string CheckSum { get; set; }
    }
}
