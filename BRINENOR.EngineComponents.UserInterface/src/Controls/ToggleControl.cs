/*
 * Declares the handler signature raised when a toggle changes, carrying plain EventArgs.
 */
using System;

namespace BRINENOR.EngineComponents.UserInterface.Controls
{
    public delegate void ToggleChangedHandler(object sender, EventArgs e);
}
