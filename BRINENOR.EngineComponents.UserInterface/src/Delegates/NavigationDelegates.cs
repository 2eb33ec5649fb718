/*
 * Delegate signatures for the navigation pane's commands. Most pass only the sender or plain
 * EventArgs, while creating, copying and merging carry their own event arguments.
 */
using System;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    // The navigation pane's own events (NavigationControl), raised for the add-in to act on.
    public delegate void ActivateCropViewHandler(object sender, EventArgs eventArgs);
    public delegate void RevertToOriginalHandler(object sender, EventArgs eventArgs);
    public delegate void CheckForUpdatesHandler(object sender, EventArgs eventArgs);
    public delegate void CreateFromExistingHandler(object sender, CreateEventArgs eventArgs);
    public delegate void CopyToActiveHandler(object sender, CopyEventArgs eventArgs);
    public delegate void MergeExcelHandler(object sender, MergeEventArgs eventArgs);
    /// <summary>
    /// Both round-corner delegates pass the size as a bare int instead of an EventArgs.
    /// </summary>
    public delegate void RoundCornersDelegate(object sender, int roundSize);
    public delegate void RoundCornersSizeChangeDelegate(object sender, int roundSize);
    /// <summary>
    /// The image commands from fit to paste pass only the sender.
    /// </summary>
    public delegate void FitImageDelegate(object sender);
    public delegate void FillImageDelegate(object sender);
    public delegate void CompressImageDelegate(object sender);
    public delegate void ResetImageDelegate(object sender);
    public delegate void PasteImageDelegate(object sender);
}
