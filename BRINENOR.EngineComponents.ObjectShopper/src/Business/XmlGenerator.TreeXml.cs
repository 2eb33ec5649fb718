using System.IO;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Interfaces;
using BRINENOR.EngineComponents.OfficeTreeView;

namespace BRINENOR.EngineComponents.ObjectShopper.Business
{
    public static partial class XmlGenerator<T> where T : class, INode<T>, new()
    {
        /// <summary>
        /// Writes the tree of a content folder to "cachePath\&lt;identifier of the folder&gt;.xml", the
        /// name that WasModified checks, and returns that file's path.
        /// </summary>
        public static string GenerateXml(string contentFolderPath, string cachePath, ShopperType shopperType, TreeNodeType treeNodeType)
        {
            string errorMessage;
            var directory = new DirectoryInfo(contentFolderPath);
            var root = new T
            {
                Label = directory.Name,
                FullPath = directory.FullName,
                Identifier = contentFolderPath.GetIdentifier(),
                LastModifiedDate = contentFolderPath.GetLastModifiedDate(shopperType),
                Children = GetChildren(contentFolderPath, shopperType, treeNodeType, out errorMessage)
            };
            if (treeNodeType == TreeNodeType.Year)
            {
                root.FilesCount = GetChildrenFilesCount(directory, shopperType);
            }

            var fileName = cachePath + "\\" + contentFolderPath.GetIdentifier() + ".xml";
            ObjectXMLSerializer<T>.Save(root, fileName);
            return fileName;
        }

        /// <summary>
        /// Builds the tree nodes of a node and its children: Text is the label, Name the full path
        /// and Tag "identifier|date|folderId|filesCount", as ConvertNode reads them back.
        /// Returns null for no node.
        /// </summary>
        public static OfficeNode LoadTree(T value, TreeNodeType treeNodeType)
        {
            if (value == null) return null;

            var node = new OfficeNode
            {
                Text = value.Label,
                Name = value.FullPath,
                Tag = string.Join("|", value.Identifier, value.LastModifiedDate, value.FolderId, value.FilesCount)
            };

            if (value.Children != null)
            {
                foreach (var child in value.Children)
                {
                    node.Nodes.Add(LoadTree(child, treeNodeType));
                }
            }

            return node;
        }
    }
}
