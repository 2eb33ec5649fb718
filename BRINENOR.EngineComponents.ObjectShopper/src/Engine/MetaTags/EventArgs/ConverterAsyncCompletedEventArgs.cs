/*
 * Adds a text message to the error, cancellation flag and user state that AsyncCompletedEventArgs
 * carries for a finished operation.
 */
using System;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags.EventArgs
{
    public class ConverterAsyncCompletedEventArgs : AsyncCompletedEventArgs
    {
        private string message;

        public ConverterAsyncCompletedEventArgs(Exception error, bool cancelled, object userState, string message) : base(error, cancelled, userState)
        {
            this.Message = message;
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public string Message { get => message; private set => message = value; }
    }
}
