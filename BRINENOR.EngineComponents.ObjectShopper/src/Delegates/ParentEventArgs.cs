/*
 * Event data carrying a Parent, plus either a RepositoryItem or an AsDirectory flag, depending on
 * the constructor used. Every constructor chains to the single-Parent one, so unset members keep
 * their defaults: null and false.
 */
using System;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Delegates
{
    public class ParentEventArgs : EventArgs
    {
        public ParentEventArgs(Parent parent)
        {
            Parent = parent;
        }

        public ParentEventArgs(Parent parent, RepositoryItem repositoryItem) : this(parent)
        {
            RepositoryItem = repositoryItem;
        }

        public ParentEventArgs(Parent parent, bool asDirectory) : this(parent)
        {
            AsDirectory = asDirectory;
        }

        public Parent Parent { get; set; }
        public bool AsDirectory { get; set; }

        public RepositoryItem RepositoryItem { get; set; }
    }
}
