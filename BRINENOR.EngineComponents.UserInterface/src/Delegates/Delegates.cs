/*
 * Declares handler signatures for starting and cancelling searches and for tag events, plus an
 * enum naming tag operations.
 */
using System;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    public delegate void CancelSearchHandler(object sender, EventArgs eventArgs);
    public delegate void ManageTagHandler(object sender, TagEventArgs eventArgs);
    public delegate void SearchTagHandler(object sender, SearchTagEventArgs eventArgs);
    public delegate void StartSearchHandler(object sender, SearchEventArgs eventArgs);

    public enum TagAction
    {
        /// <summary>
        /// None is zero, so a default TagAction value means no operation.
        /// </summary>
        None = 0,
        Add = 1,
        Edit = 2,
        Delete = 3,
    }
}
