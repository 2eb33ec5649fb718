/*
 * Holds a snapshot of a PowerPoint placeholder: its size, position, rotation, id, placeholder
 * type, the type of shape it contains, its z-order position and its name.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    public class PlaceholderShape
    {
        #region Properties

        public float Width { get; set; }
        public float Height { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Rotation { get; set; }
        public int Id { get; set; }
        public PpPlaceholderType Type { get; set; }
        public MsoShapeType ContainedType { get; set; }
        public int ZOrder { get; set; }
        public string Name { get; set; }

        #endregion
    }
}
