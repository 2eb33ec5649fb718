/*
 * Captures the AutoShape type, freeform flag and adjustment values of a Word shape once, when the
 * object is built. Mixed or non-primitive AutoShape types are stored as the enum's default value.
 * Adjustments are read only for shapes of type msoAutoShape.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    public class WordAutoShape
    {
        #region Member Variables

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Passing null leaves AutoShapeType at its default, IsFreeformShape false and Adjustments
        /// empty.
        /// </summary>
        public WordAutoShape(Shape shape)
        {
            adjustments = new List<float>();
            AutoShapeType = default(MsoAutoShapeType);
            GetFormat(shape);
        }

        #endregion Constructor


        #region Properties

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
                // The whole read is inside one try. If a COM property throws, the error is logged
                // and the values read before it stay, which can leave Adjustments partly filled.
                try
                {
                    AutoShapeType = shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed ||
                                    shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive
                                        ? default(MsoAutoShapeType)
                                        : shape.AutoShapeType;
                    IsFreeformShape = (shape.Type == MsoShapeType.msoFreeform);
                    if (shape.Type == MsoShapeType.msoAutoShape)
                    {
                        // The Adjustments collection is 1-based, so a shape with three adjustments
                        // is read at indices 1, 2 and 3.
                        for (int i = 1; i <= shape.Adjustments.Count; i++)
                        {
                            adjustments.Add(shape.Adjustments[i]);
                        }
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
