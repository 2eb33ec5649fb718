/*
 * Builds the lower-case, plus-joined list of result field names for a search. The constructor adds
 * Unique_media_id to whatever flags it gets.
 */
using System;
using System.Text;

namespace BRINENOR.EngineComponents.Skyfish.Model.Search.Parameters
{
    public class ReturnFieldsHelper
    {
        public ReturnFieldsHelper(ReturnField resultFields = ReturnField.ALL)
        {
            RequiredResultFields = resultFields | ReturnField.Unique_media_id;
        }

        public ReturnField RequiredResultFields { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (ReturnField p in Enum.GetValues(typeof(ReturnField)))
            {
                if (p == ReturnField.ALL) continue;
                var v = RequiredResultFields & p;
                // A value is listed when all its bits are set. Once the set covers ALL, ignoring
                // Unique_media_id, every value is listed.
                if (v == p || (RequiredResultFields | ReturnField.Unique_media_id) == (ReturnField.ALL | ReturnField.Unique_media_id))
                    sb.Append(Enum.GetName(typeof(ReturnField), p).ToLower()).Append("+");
            }
            // Drops the trailing "+".
            return sb.ToString(0, sb.Length - 1);
        }
    }
}
