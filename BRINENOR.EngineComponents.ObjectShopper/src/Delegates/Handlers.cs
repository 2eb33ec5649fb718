/*
 * Delegate signatures for the object shopper's events: syncing, inserting or replacing slides and
 * documents, inserting images, loading a location, item double-clicks, queued searches, and
 * preview generation progress and completion.
 */
using System;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.ObjectShopper.Delegates
{
    public delegate void SyncHandler(object sender, EventArgs eventArgs);

    public delegate void InsertSlidesHandler(object sender, SlideEventArgs eventArgs);

    public delegate void ReplaceSlidesHandler(object sender, SlideEventArgs eventArgs);

    public delegate void InsertDocumentHandler(object sender, DocumentEventArgs eventArgs);

    public delegate void ReplaceDocumentHandler(object sender, DocumentEventArgs eventArgs);

    public delegate void InsertImageHandler(object sender, ImageEventArgs eventArgs);

    public delegate void LoadLocationHandler(object sender, ParentEventArgs eventArgs);

    public delegate void ItemDoubleClickHandler(object sender, EventArgs eventArgs);

    public delegate void SearchEnqueuedHandler(object sender, EventArgs eventArgs);

    public delegate void GeneratorProgressChangedHandler(object sender, PreviewProgressEventArgs eventArgs);

    /// <summary>
    /// Completion uses AsyncCompletedEventArgs, whose Error and Cancelled properties tell how the
    /// work ended.
    /// </summary>
    public delegate void GeneratorCompletedHandler(object sender, AsyncCompletedEventArgs eventArgs);

    /// <summary>The marshalled call of InvokeExtensions.WithInvoke that returns a value.</summary>
    public delegate TResult InvokeResult<TResult>();
}
