/*
 * Builds a tree of T nodes that mirrors a folder hierarchy, loads such a tree from XML into an
 * OfficeTreeView, and turns a tree view back into T objects. GetChildren and
 * CreateSerializableObject recurse into each other: folders become nodes whose Children come from
 * the next GetChildren call, and files become leaf nodes with Children set to null. In Year mode a
 * folder's label also gets a count of its direct files. LoadXml deserializes a saved T, builds
 * OfficeNodes through LoadTree, and shows only the top-level entries whose paths still exist.
 * ConvertNode reverses the view into T objects by reading each node's pipe-separated Tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Interfaces;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Wrappers;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.OfficeTreeView;

namespace BRINENOR.EngineComponents.ObjectShopper.Business 
{
    public static partial class XmlGenerator<T> where T : class, INode<T>, new() 
    {
        /// <summary>
        /// Used by GetChildren and GetChildrenFilesCount to record exceptions that they catch and
        /// do not rethrow.
        /// </summary>
        static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Does nothing when the XML file is absent. It shows a localized error box when
        /// deserialization yields null, and otherwise replaces the whole content of the tree view.
        /// </summary>
        public static void LoadXml(OfficeTreeView.OfficeTreeView treeView, TreeNodeType treeNodeType, string xmlFilePath) {
            if (File.Exists(xmlFilePath))
            {
                T objectInstance = ObjectXMLSerializer<T>.Load(xmlFilePath);
                if (objectInstance == null)
                {
                    MessageBox.Show(
                        Language.CurrentLanguage(ShopperType.All, "CMDialogs_LoadXmlError") + " '" + xmlFilePath +
                        "'!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    treeView.Nodes.Clear();
                    OfficeNode rootNode = LoadTree(objectInstance, treeNodeType);
                    // An empty root is added as it is. The clone below reaches the
                    // root through its first child, so it needs at least one child.
                    if (rootNode.Nodes.Count == 0)
                    {
                        treeView.Nodes.Add(rootNode);
                        return;
                    }

                    // rootNode.Nodes[0].Parent is rootNode itself. Its clone (TreeNode.Clone
                    // copies the subtree) supplies the root's text and properties as the new top
                    // node.
                    treeView.Nodes.Add((TreeNode) rootNode.Nodes[0].Parent.Clone());
                    // Drops the cloned children so that the loop below re-adds only the original
                    // child nodes whose paths are still on disk.
                    RemoveChildNodes(treeView.Nodes[0]);
                    foreach (var node in rootNode.Nodes.ToEnumerable<OfficeNode>()
                        .Where(n => Directory.Exists(n.Name) || File.Exists(n.Name)))
                    {
                        // File.GetAttributes works for both files and folders, and the Where
                        // filter guarantees that the path exists at this point. The test below
                        // therefore admits an existing directory or an existing file.
                        var isDirectory = (File.GetAttributes(node.Name) & FileAttributes.Directory) == FileAttributes.Directory;
                        if ((isDirectory && Directory.Exists(node.Name)) || File.Exists(node.Name))
                        {
                            treeView.Nodes[0].Nodes.Add(node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks backwards so that removing an item does not shift the indexes still to be visited.
        /// </summary>
        static void RemoveChildNodes(TreeNode aNode) {
            if (aNode.Nodes.Count > 0) {
                for ( var i = aNode.Nodes.Count -1; i >= 0; i--) {
                    aNode.Nodes[i].Remove();
                }
            }
        }

        /// <summary>
        /// Recursively rebuilds T from a TreeNode. The Tag must hold at least four '|'-separated
        /// fields, "identifier|date|folderId|filesCount": fewer fields or an unparsable date
        /// throws. A non-numeric folderId or filesCount quietly becomes 0. For example, the tag
        /// "a|&lt;date&gt;|7|3" gives Identifier "a", FolderId 7 and FilesCount 3.
        /// </summary>
        public static T ConvertNode(TreeNode node) {
            var t = Activator.CreateInstance<T>();
            t.Label = node.Text;
            t.FullPath = node.Name;
            if (node.Tag != null)
            {
                var tagData = node.Tag.ToString().Split('|');
                t.Identifier = tagData[0];
                t.LastModifiedDate = DateTime.Parse(tagData[1]);
                int folderId;
                int.TryParse(tagData[2], out folderId);
                t.FolderId = folderId;
                int filesCount;
                int.TryParse(tagData[3], out filesCount);
                t.FilesCount = filesCount;
            }

            var tChildren = new List<T>();
            foreach (TreeNode tn in node.Nodes) {
                tChildren.Add(ConvertNode(tn));
            }

            // A leaf gets null rather than an empty list, which matches how
            // CreateSerializableObject stores files.
            if (tChildren.Count > 0) {
                t.Children = tChildren;
            } else {
                t.Children = null; 
            }
            
            return t;
        }

        /// <summary>
        /// A folder with no children counts as not a directory here; only a non-empty Children list
        /// makes this true.
        /// </summary>
        static bool IsDirectory(T value) {
            return value.Children != null && value.Children.Count > 0;
        }

        /// <summary>
        /// Returns folders first and then files, or returns null and sets errorMessage if anything
        /// throws. Each nested CreateSerializableObject call overwrites errorMessage, so on success
        /// it reflects the last item processed. Files are listed only in File mode. Hidden files
        /// are skipped only in the branch for a directory that has no subfolders; in the other
        /// branch only file.Filter decides.
        /// </summary>
        internal static List<T> GetChildren(string contentFolderPath, ShopperType shopperType, TreeNodeType treeNodeType, out string errorMessage) 
        {
            var result = new List<T>();
            errorMessage = string.Empty;
            try
            { 
                var directory = new DirectoryInfo(contentFolderPath);
                if (directory.GetDirectories().Length > 0)  //folders
                { 
                    foreach (var folder in directory.GetDirectories())
                    {
                        if (!folder.IsEmpty())
                        {
                            var serializableFolder = CreateSerializableObject(folder, shopperType, treeNodeType, out errorMessage);
                            if (serializableFolder != null)
                            {
                                // A folder is normally kept only if its recursion produced at
                                // least one child.
                                if (serializableFolder.Children != null && serializableFolder.Children.Count > 0)
                                {
                                    result.Add(serializableFolder);
                                }
                                else if(treeNodeType == TreeNodeType.Year)
                                {
                                    // In Year mode a childless folder is still kept, provided
                                    // CreateSerializableObject did not drop it. It is kept with a
                                    // null Children value, so a year folder holding only direct
                                    // files (FilesCount > 0) appears as a leaf.
                                    serializableFolder.Children = null;
                                    result.Add(serializableFolder);
                                } 
                            }
                        }
                    }
                    // Files are visited after the folder loop, so in the result they follow every
                    // folder.
                    if (treeNodeType == TreeNodeType.File && directory.GetFiles().Length > 0)  //files
                    {
                        foreach (var file in directory.GetFiles())
                        {
                            if (file.Filter(shopperType))
                            {
                                var serializableFile = CreateSerializableObject(file, shopperType, treeNodeType, out errorMessage);
                                if (serializableFile != null)
                                {
                                    result.Add(serializableFile);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (treeNodeType == TreeNodeType.File && directory.GetFiles().Length > 0)
                    {
                        foreach (var file in directory.GetFiles())
                        {
                            if (!file.Attributes.HasFlag(FileAttributes.Hidden) && file.Filter(shopperType))
                            {
                                var serializableFile = CreateSerializableObject(file, shopperType, treeNodeType, out errorMessage);
                                if (serializableFile != null)
                                {
                                    result.Add(serializableFile);
                                }
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
                errorMessage = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Fills Label, FullPath, Identifier and LastModifiedDate. It recurses through GetChildren
        /// for a DirectoryInfo and sets Children to null for a file. In Year mode it counts the
        /// folder's direct files, appends that count to the label, and returns null when the count
        /// is zero and IsEmpty() holds, which makes the caller skip the item. GetChildren passes
        /// only folders here in Year mode, because it visits files only in File mode.
        /// </summary>
        static T CreateSerializableObject(FileSystemInfo fileSysteInfo, ShopperType shopperType, TreeNodeType treeNodeType, out string errorMessage) 
        {
            errorMessage = string.Empty;
            var result = Activator.CreateInstance<T>();
            result.Label = fileSysteInfo.Name;
            result.FullPath = fileSysteInfo.FullName;
            // The nested GetChildren call replaces errorMessage and can return null on failure,
            // leaving Children null.
            result.Children = fileSysteInfo.GetType() == typeof(DirectoryInfo) ? GetChildren(fileSysteInfo.FullName, shopperType, treeNodeType, out errorMessage) : null;
            result.Identifier = fileSysteInfo.FullName.GetIdentifier();
            result.LastModifiedDate = fileSysteInfo.FullName.GetLastModifiedDate(shopperType);
            if (treeNodeType == TreeNodeType.Year) 
            {
                result.FilesCount = GetChildrenFilesCount(fileSysteInfo as DirectoryInfo, shopperType);
                result.Label += FormatChildrenCount(result.FilesCount, shopperType);
                if ((result.FilesCount == 0 && result.IsEmpty()))
                {
                    return null;
                }
            } 

            return result;
        }

        /// <summary>
        /// Returns "" for zero or negative counts. For a count of 1 it drops the last character of
        /// ObjectCount() to form a singular: with a plural such as "Items", 1 gives "    (1 Item)"
        /// and 3 gives "    (3 Items)".
        /// </summary>
        public static string FormatChildrenCount(int childrenCount, ShopperType shopperType)
        {
            if (childrenCount <= 0)
            {
                return "";
            }
            return childrenCount == 1 ? string.Format("    ({0} {1})", childrenCount, shopperType.ObjectCount().Remove(shopperType.ObjectCount().Length - 1)) : string.Format("    ({0} {1})", childrenCount, shopperType.ObjectCount());
        }

        /// <summary>
        /// Counts only files directly inside the folder that are not hidden, pass Filter, and are
        /// longer than zero bytes; subfolders are not counted. An exception is logged and the count
        /// reached so far is returned. A null directory therefore yields 0.
        /// </summary>
        public static int GetChildrenFilesCount(DirectoryInfo directory, ShopperType shopperType) 
        {
            var result = 0;
            try
            {
                foreach (var file in directory.GetFiles())
                {
                    if (!file.Attributes.HasFlag(FileAttributes.Hidden) && file.Filter(shopperType) && file.Length > 0)
                    {
                        result++;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// True when Children exists and no child has its own Children list. An empty Children list
        /// also yields true, and a null Children list yields false.
        /// </summary>
        static bool IsParentForFiles(T value) {
            if (value.Children != null)
            {
                return !value.Children.Any(child => child.Children != null);
            }

            return false;
        }
    }
}
