/*
 * Folder node that refers either to an API folder, when FolderId is above zero, or to a
 * file-system path. It serializes to XML with its children nested. LastModified exposes
 * LastModifiedDate as text for XML, and CompareTo only tests identity by folder id or path.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BRINENOR.EngineComponents.Configurations.Interfaces;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;

namespace BRINENOR.EngineComponents.ObjectShopper.Models
{
    [XmlRoot("Parent", Namespace = "", IsNullable = false)]
    public class Parent : INode<Parent>, IComparable<Parent>
    {
        #region Constructors

        public Parent() { }

        #endregion

        #region Properties

        [XmlAttribute]
        public string Identifier { get; set; }

        public int FolderId { get; set; }

        [XmlAttribute]
        public string Label { get; set; }

        [XmlAttribute]
        public string FullPath { get; set; }

        [XmlArray, XmlArrayItem(typeof(Parent))]
        public List<Parent> Children { get; set; }

        [XmlAttribute("LastModified")]
        public string LastModified
        {
            // Formats with the current culture, and the setter parses the same way, so the text
            // reads back reliably only under a matching culture.
            get { return LastModifiedDate.ToString(); }
            set
            {
                // DateTime.Parse throws on null or unparsable text, so a bad attribute stops
                // deserialization.
                LastModifiedDate = DateTime.Parse(value);
            }
        }

        [XmlIgnore]
        public DateTime LastModifiedDate { get; set; }

        #region Path Stuff
        [XmlIgnore]
        public bool IsDirectory
        {
            get { return FullPath.IsDirectory(); }            
        }

        /// <summary>
        /// Shallow copy: the list is new, but it holds the same child Parent objects.
        /// </summary>
        public Parent Copy()
        {
            return new Parent
            {
                Identifier = this.Identifier,
                FolderId = this.FolderId,
                Label = this.Label,
                FullPath = this.FullPath,
                Children = this.Children == null ? null : new List<Parent>(this.Children),
                LastModifiedDate = this.LastModifiedDate,
                FilesCount = this.FilesCount
            };
        }

        public string GetFolderIdOrFullPath
        {
            // For example, FolderId 42 gives "42"; FolderId 0 gives FullPath.
            get { return IsApiFolder ? FolderId.ToString() : FullPath; }
        }

        public bool IsApiFolder
        {
            get { return FolderId > 0; }
        }

        public bool IsDirectoryExists
        {
            // API folders are treated as existing without any disk check; only path-based folders
            // are looked up on disk.
            get { return IsApiFolder || System.IO.Directory.Exists(FullPath); }
        }

        [XmlAttribute]
        public int FilesCount { get; set; }

        #endregion

        #endregion


        /// <summary>
        /// Returns 0 when the folder-id-or-path keys match ignoring case, and 1 otherwise,
        /// including for null; it never returns a negative number.
        /// </summary>
        public int CompareTo(Parent other)
        {
            if (null == other)
            {
                return 1;
            }
            return GetFolderIdOrFullPath.Equals(other.GetFolderIdOrFullPath, StringComparison.OrdinalIgnoreCase) ? 0 : 1;
        }
    }
}
