/*
 * Event data for a document insert: the InsertType plus a list of document paths. The list is
 * created once per instance and exposed without a setter.
 */
using System;
using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Delegates 
{
    /// <summary>
    /// Class delegated to manage the document insert events.
    /// </summary>
    public class DocumentEventArgs : System.EventArgs 
    {
        private List<string> documentFilePaths;
        public InsertType InsertType { get; set; }
        public DocumentEventArgs() 
        {
            documentFilePaths = new List<string>();
        }

        /// <summary>
        /// Returns the same list instance every time, so handlers add or read paths in place rather
        /// than replacing the list.
        /// </summary>
        public List<string> DocumentFilePaths 
        {
            get 
            {
                return this.documentFilePaths;
            }
        }
    }
}
