/*
 * Progress data for an asynchronous search that also names the repository being searched.
 */
using System.ComponentModel;

namespace BRINENOR.EngineComponents.SearchEngine.Delegates
{
    public class SearchProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public SearchProgressChangedEventArgs(int progressPercentage, string repositoryName, object userState)
            : base(progressPercentage, userState)
        {
            Name = repositoryName;
        }

        public string Name { get; private set; }
    }
}
