/*
 * Immutable description of a folder: its parent path, name, full path and read-only flag, all set
 * once through the constructor and exposed with private setters.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile
{
    public class Folder
    {
        public Folder(string parentPath, string name, string path, bool isReadOnly)
        {
            this.ParentFolder = parentPath;
            this.Name = name;
            this.Path = path;
            this.IsReadOnly = isReadOnly;
        }

        public string ParentFolder { get; private set; }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public bool IsReadOnly { get; private set; }
    }
}
