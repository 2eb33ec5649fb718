// Stand-in for Word's undo record: a named custom record is open between Start and End.
namespace Microsoft.Office.Interop.Word
{
    public class UndoRecordClass : UndoRecord
    {
        public bool IsRecordingCustomRecord { get; private set; }
        public string CustomRecordName { get; private set; } = "";

        /// <summary>How deeply custom records are nested; the outermost one names the record.</summary>
        public int CustomRecordLevel { get; private set; }

        public void StartCustomRecord(string Name = "")
        {
            if (CustomRecordLevel++ > 0) return;
            IsRecordingCustomRecord = true;
            CustomRecordName = Name;
        }

        public void EndCustomRecord()
        {
            if (CustomRecordLevel == 0 || --CustomRecordLevel > 0) return;
            IsRecordingCustomRecord = false;
            CustomRecordName = "";
        }
    }
}
