/*
 * Opens a PowerPoint file read-only and computes an MD5 fingerprint of one slide's XML, chosen by
 * its numeric slide ID. SlideChecksum looks up that ID in the presentation's SlideIdList to get a
 * relationship ID. It then resolves that ID to a SlidePart and hashes the part's stream through
 * GetChecksum. GetSlideIdList returns the IDs that SlideChecksum accepts. Each public call opens
 * and disposes the file itself, so the only shared state is the logger.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace BRINENOR.EngineComponents.OpenXML.PowerPoint
{
    /// <summary>
    /// Métodos de ayuda para la gestion del checksum de las slides de los documentos PowerPoint.
    /// </summary>
    public static class Checksum
    {
        #region Private members

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion



        #region Public members

        /// <summary>
        /// Calcula el checksum del documento.
        /// </summary>
        /// <param name="presentationName">Nombre del fichero a analizar.</param>
        /// <param name="slideId">ID de la diapositiva a analizar.</param>
        /// <returns>Checksum calculado.</returns>
        public static string SlideChecksum(this string presentationName, int slideId)
        {
            // The empty string stays the result on every failure path: a non-positive ID, missing
            // parts, an unknown ID, or an exception.
            var checksum = string.Empty;
            try
            {
                using (var document = PresentationDocument.Open(presentationName, false))
                {
                    if (document != null && slideId > 0)
                    {
                        var presentationPart = document.PresentationPart;
                        if (presentationPart != null && presentationPart.Presentation != null)
                        {
                            var presentation = presentationPart.Presentation;
                            if (presentation.SlideIdList != null)
                            {
                                // Slide IDs are unsigned in the package and are cast to int for
                                // the comparison; only the first matching entry's relationship ID
                                // is used.
                                var relationshipId = (string)presentation.SlideIdList.Cast<SlideId>().Where(id => id.Id.HasValue && (int)id.Id.Value == slideId).Select(id => id.RelationshipId).FirstOrDefault();

                                if (!string.IsNullOrEmpty(relationshipId))
                                {
                                    // The cast throws if the relationship targets a part that is
                                    // not a SlidePart; the catch below turns that into an empty
                                    // result.
                                    var slidePart = (SlidePart)presentationPart.GetPartById(relationshipId);
                                    if (slidePart != null)
                                    {
                                        var stream = slidePart.GetStream(FileMode.Open, FileAccess.Read);
                                        // Only the slide part's own XML is hashed, so changes to
                                        // related parts such as images or layouts do not change
                                        // the checksum.
                                        checksum = GetChecksum(stream);
                                        stream.Close();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers cannot tell a failure from a
                // slide that was not found.
                logger.LogExceptionTrace(ex);
            }
            return checksum;
        }

        /// <summary>
        /// Obtiene de las diapostivas del documento PowerPoint.
        /// </summary>
        /// <param name="presentationName">Nombre del fichero a revisar.</param>
        /// <returns>Lista de IDs.</returns>
        public static List<int> GetSlideIdList(this string presentationName)
        {
            var idList = new List<int>();

            // Unlike SlideChecksum, this method does not catch errors from opening or reading the
            // file; they reach the caller.
            using (var document = PresentationDocument.Open(presentationName, false))
            {
                if (document != null && document.PresentationPart != null && document.PresentationPart.Presentation != null)
                {
                    var presentation = document.PresentationPart.Presentation;
                    if (presentation.SlideIdList != null)
                    {
                        foreach (SlideId id in presentation.SlideIdList)
                        {
                            // Entries without an Id value are skipped, so the list can be shorter
                            // than the number of slides.
                            if (id.Id.HasValue)
                            {
                                idList.Add((int)id.Id.Value);
                            }
                        }
                    }
                }
            }

            return idList;
        }

        private static string GetChecksum(this Stream stream)
        {
            try
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    var hash = md5.ComputeHash(stream);

                    // BitConverter writes hyphen-separated uppercase hex pairs, so the 16-byte MD5
                    // hash becomes a 47-character string such as "9E-10-…".
                    return BitConverter.ToString(hash);
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
                return string.Empty;
            }
        }

        #endregion
    }
}
