/*
 * Groups the sizes and the location used when placing an image shape: image shape size, original
 * image size, shape size, slide size and shape location, plus whether a shape was selected.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    public class ShapeConfig
    {
        #region Member Variables

        private Size imageShapeSize;
        private Size originalSize;
        private Size shapeSize;
        private Size slideSize;
        private Location shapeLocation;

        #endregion Member Variables


        #region Constructor

        /// <summary>
        /// Every Size and Location starts as a fresh zero-valued instance, so the getters return
        /// usable objects until a setter assigns something else.
        /// </summary>
        public ShapeConfig()
        {
            imageShapeSize = new Size();
            originalSize = new Size();
            shapeSize = new Size();
            slideSize = new Size();
            shapeLocation = new Location();
        }

        #endregion Constructor


        #region Properties

        /// <summary>
        /// Each setter replaces the stored reference. After that, the caller and this object share
        /// one instance, and changes made through either are seen by both.
        /// </summary>
        public Size ImageShapeSize
        {
            get
            {
                return imageShapeSize;
            }
            set
            {
                imageShapeSize = value;
            }
        }

        /// <summary>
        /// Backed by the originalSize field; the property name and field name differ.
        /// </summary>
        public Size OriginalImageSize
        {
            get
            {
                return originalSize;
            }
            set
            {
                originalSize = value;
            }
        }

        public Size ShapeSize
        {
            get
            {
                return shapeSize;
            }
            set
            {
                shapeSize = value;
            }
        }

        public Size SlideSize
        {
            get
            {
                return slideSize;
            }
            set
            {
                slideSize = value;
            }
        }

        public Location ShapeLocation
        {
            get
            {
                return shapeLocation;
            }
            set
            {
                shapeLocation = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance has shape selected.
        public bool HasShapeSelected { get; set; }

        #endregion Properties
    }
}
