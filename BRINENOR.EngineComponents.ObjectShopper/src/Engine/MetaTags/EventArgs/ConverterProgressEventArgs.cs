/*
 * Adds a text message to the progress percentage and user state that ProgressChangedEventArgs
 * reports for an update.
 */
using System;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags.EventArgs
{
    public class ConverterProgressEventArgs : ProgressChangedEventArgs
    {
        private string message;

        public ConverterProgressEventArgs(string message, int progress, object userState) : base(progress, userState)
        {
            this.Message = message;
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public string Message { get => message; private set => message = value; }
    }
}
