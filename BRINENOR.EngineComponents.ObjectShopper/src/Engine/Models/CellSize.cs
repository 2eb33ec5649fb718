/*
 * Holds a table cell's width and height together with the Word rule that governs its row height.
 */
using Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    public class CellSize
    {
        #region Properties

        public float Width { get; set; }
        public float Height { get; set; }
        public WdRowHeightRule HeightRule { get; set; }

        #endregion
    }
}
