using System;
using NLog;
using Word = Microsoft.Office.Interop.Word;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Undo
{
    using BRINENOR.EngineComponents.Configurations.Models;

	/// <summary>
    /// UndoRecord wrapper
    /// </summary>
    public class UndoRecord
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null means grouped undo is unavailable; every member then does nothing or returns 0,
        /// null or false.
        /// </summary>
        private object undoRecord = null;

        /// <summary>
        /// On Office 2007 the record stays null, so all calls become no-ops.
        /// </summary>
        public UndoRecord(Word.Application application)
        {
			// VSTO doesn't support UndoRecord method in Office 2007.
			if ( Settings.Instance.OfficeVersion == OfficeVersion.Office2007 )
				return;

            try
            {
                // If Word cannot supply the undo record, the failure is logged and grouping is
                // turned off for this instance.
                this.undoRecord = application.UndoRecord;               
            }
            catch (Exception ex) 
            {
                logger.LogExceptionTrace(ex);
                this.undoRecord = null;
            }            
        }

        /// <summary>
        /// Number of undo record levels
        /// </summary>
        public int Levels 
        { 
            get 
            {
                if (this.undoRecord == null) return 0;
                return (this.undoRecord as Word.UndoRecord).CustomRecordLevel;
            } 
        }

        /// <summary>
        /// Current undo record name
        /// </summary>
        public string Name 
        { 
            get 
            { 
                if (this.undoRecord == null) return null;
                return (this.undoRecord as Word.UndoRecord).CustomRecordName;
            } 
        }

        /// <summary>
        /// Indicates whether word is currently recording an undo record
        /// </summary>
        public bool IsRecording 
        { 
            get 
            { 
                if (this.undoRecord == null) return false;
                return (this.undoRecord as Word.UndoRecord).IsRecordingCustomRecord;
            } 
        }

        /// <summary>
        /// Start recording an undo record
        /// </summary>
        /// <param name="recordName">Record's name</param>
        public void StartRecord(string recordName)
        {
            if (this.undoRecord == null) return;
            // An open record is ended first, so the new name starts its own record instead of
            // being folded into the open one.
            if (this.IsRecording) this.EndRecord();
            (this.undoRecord as Word.UndoRecord).StartCustomRecord(recordName);
        }

        /// <summary>
        /// End an undo record
        /// </summary>
        public void EndRecord()
        {
            if (this.undoRecord == null) return;
            (this.undoRecord as Word.UndoRecord).EndCustomRecord();
        }
    }
}
