/*
 * Captures the AutoShape type, freeform flag and adjustment values of a PowerPoint shape. Every
 * assignment to Shape re-reads them through GetFormat, so the values follow the last shape set.
 * The constructor that takes a shape goes through that setter.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    /// <summary>
    /// Handles the formatting of a PowerPoint shape.
    /// </summary>
    /// <see href="http://gallery.technet.microsoft.com/Update-PowerPoint-shape-to-e1508b23/view/Discussions#content"/>
    public class PPAutoShape
    {
        #region Member Variables

        private static Logger logger = LogManager.GetCurrentClassLogger();
        private Shape shape;
        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Sets the field directly rather than through Shape, so no format is read and the values
        /// stay empty and default.
        /// </summary>
        public PPAutoShape()
        {
            adjustments = new List<float>();
            AutoShapeType = default(MsoAutoShapeType);
            shape = null;
        }

        public PPAutoShape(Shape shape) :this()
        {
            this.Shape = shape;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Setting null clears Adjustments but keeps AutoShapeType and IsFreeformShape from the
        /// previous shape.
        /// </summary>
        public Shape Shape
        {
            get
            {
                return shape;
            }
            set
            {
                shape = value;
                GetFormat(value);
            }
        }

        /// <summary>
        /// Returns the live list, so changes made by callers alter the stored values.
        /// </summary>
        public List<float> Adjustments
        {
            get
            {
                return adjustments;
            }
        }

        /// <summary>
        /// Gets the autoshape type.
        /// May be Microsoft.Office.Core.MsoAutoShapeType.msoShapeMixed if not a simple autoshape.
        /// </summary>
        private List<float> adjustments = null;
        public MsoAutoShapeType AutoShapeType { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is freeform shape.
        /// </summary>
        /// <c>true</c> if this instance is freeform shape; otherwise, <c>false</c>.
        /// </value>
        public bool IsFreeformShape { get; private set; }

        #endregion Properties

        #region Internals

        private void GetFormat(Shape shape)
        {
            adjustments.Clear();

            if (shape != null)
            {
                // Mixed and non-primitive types are stored as the enum's default value, not as
                // reported.
                AutoShapeType = shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed ||
                                shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive
                                    ? default(MsoAutoShapeType)
                                    : shape.AutoShapeType;

                IsFreeformShape = (shape.Type == MsoShapeType.msoFreeform);
                // Only the adjustment loop is guarded; if it throws, the error is logged and the
                // values read so far stay in the list.
                try
                {
                    // Adjustments are read for every shape type here. The COM collection is
                    // 1-based, hence the loop from 1 through Count.
                    for (int i = 1; i <= shape.Adjustments.Count; i++)
                    {
                        adjustments.Add(shape.Adjustments[i]);

                    }
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                }
            }
        }

        #endregion Internals
    }
}
