/*
 * Holds a top and left position as floating-point values.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    public class Location
    {
        #region Properties

        public float Top { get; set; }
        public float Left { get; set; }

        #endregion
    }
}
