// Stand-in for Word's undo record: a named custom record is open between Start and End.
namespace Microsoft.Office.Interop.Word
{
    public class UndoRecordClass : UndoRecord
    {
        public bool IsRecordingCustomRecord { get; private set; }
        public string CustomRecordName { get; private set; } = "";

        public void StartCustomRecord(string Name = "")
        {
            if (IsRecordingCustomRecord) return;
            IsRecordingCustomRecord = true;
            CustomRecordName = Name;
        }

        public void EndCustomRecord()
        {
            IsRecordingCustomRecord = false;
            CustomRecordName = "";
        }
    }
}
