/*
 * Delegate for the cancel-search event: a sender and plain EventArgs.
 */
using System;

namespace BRINENOR.EngineComponents.SearchEngine.Delegates
{
    public delegate void CancelSearchHandler(object sender, EventArgs eventArgs);
}
