/*
 * Holds a width and height as floating-point values.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    public class Size
    {
        #region Properties

        public float Width { get; set; }
        public float Height { get; set; }

        #endregion
       
    }
}
