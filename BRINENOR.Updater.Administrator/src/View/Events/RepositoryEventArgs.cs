using System;

namespace BRINENOR.Updater.Administrator.View.Events
{
    /// <summary>
    /// A path in the repository (a profile, or a folder below its files folder) and, for a new
    /// folder, the name it gets; an empty name lets the repository choose one.
    /// </summary>
    public class RepositoryEventArgs : EventArgs
    {
        public RepositoryEventArgs(string path)
            : this(path, null)
        {
        }

        public RepositoryEventArgs(string path, string name)
        {
            this.Path = path;
            this.Name = name;
        }

        public string Path { get; private set; }

        public string Name { get; private set; }
    }
}
