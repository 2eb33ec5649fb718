/*
 * Reads tags from shape names: PowerPoint shapes and floating Word shapes by their Name property,
 * inline Word shapes by the name attribute of the first wp:docPr element in their range's
 * WordOpenXML. Each Find overload logs any exception and returns 0 instead of throwing, and a
 * successful parse replaces the inherited Tags list.
 */
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using System;
using System.Linq;
using System.Net;
using Word = Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags.Managers
{
    internal class ShapeTagManager : DefaultTagManager, ITagManager<Shape>, ITagManager<Word.Shape>, ITagManager<Word.InlineShape>
    {
        private const string WpDocPr = "<wp:docPr";
        private const string CloseTag = "/>";
        private const string NameAttr = "name=\"";
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        public ShapeTagManager()
        { }

        /// <summary>
        /// Scans the raw markup as text rather than with an XML parser: for &lt;wp:docPr id="1"
        /// name="Pic &amp;amp; 2"/&gt; it takes the span up to the slash, finds name=", reads up to
        /// the next quote and decodes the value to "Pic &amp; 2".
        /// </summary>
        private string GetInlineShapeNameFromWordOpenXML(string rangeWordOpenXML)
        {
            if (string.IsNullOrEmpty(rangeWordOpenXML)) return string.Empty;

            var startOfDocPr = rangeWordOpenXML.IndexOf(WpDocPr);

            if (startOfDocPr > -1)
            {
                var endOfDocPr = rangeWordOpenXML.IndexOf(CloseTag, startOfDocPr);

                // IndexOf returns -1 when no "/>" follows, which is below the start and ends the
                // search with an empty name.
                if (startOfDocPr > endOfDocPr) return string.Empty;

                var tagDocPr = rangeWordOpenXML.Substring(startOfDocPr, endOfDocPr - startOfDocPr + 1);
                int startOfDocPrName = tagDocPr.IndexOf(NameAttr);

                if (startOfDocPrName > -1)
                {
                    var startNameContent = startOfDocPrName + NameAttr.Length;
                    var endNameContent = tagDocPr.IndexOf('"', startNameContent);

                    // The same guard applies to a name value that has no closing quote.
                    if (startNameContent > endNameContent) return string.Empty;

                    return WebUtility.HtmlDecode(tagDocPr.Substring(startNameContent, endNameContent - startNameContent));
                }
            }

            return string.Empty;
        }

        public int Find(Shape objectWithTag)
        {
            if (objectWithTag == null) return 0;
            try
            {
                // The COM wrapper is released when the using block ends, whether Find returns or
                // throws.
                using (var shape = objectWithTag.WithComCleanup())
                    return base.Find(shape.Resource.Name);
            }
            catch (Exception ex)
            {
                // Failures such as a COM error while reading Name are logged rather than passed on
                // to the caller.
                logger.LogExceptionTrace(ex);
            }
            return 0;
        }

        public int Find(Word.Shape objectWithTag)
        {
            if (objectWithTag == null) return 0;
            try
            {
                using (var shape = objectWithTag.WithComCleanup())
                    return base.Find(shape.Resource.Name);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return 0;
        }

        public int Find(Word.InlineShape objectWithTag)
        {
            if (objectWithTag == null) return 0;
            try
            {
                using (var inlineShape = objectWithTag.WithComCleanup())
                using (var range = inlineShape.Resource.Range.WithComCleanup())
                {
                    //When shape from word sitting on second space on word document
                    //the object InlineShape exist, but not data is initialized
                    //in case if data is not accessible InlineShape will raise exception
                    //we will empty code in try {} block to force the load
                    try
                    {
                        var forceLoad = range.Resource.WordOpenXML;
                    }
                    catch { }
                    // If this second read also fails, the outer handler logs the error and 0 is
                    // returned.
                    return base.Find(GetInlineShapeNameFromWordOpenXML(range.Resource.WordOpenXML));
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
            return 0;
        }
    }
}
