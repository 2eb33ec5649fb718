using System.Reflection;
using System.Text;
using BRINENOR.EngineComponents.Skyfish.Model.Search.Parameters;

namespace BRINENOR.EngineComponents.Skyfish.Model.Search
{
    public class Params
    {
        /// <summary>
        /// Query string - wildcards: * - single character, % - more than one character. E.g. ball*, baby%
        /// </summary>
        public string Q { get; set; }
        /// <summary>
        /// Number of media to return (default = 20, max = 1000)
        /// </summary>
        public int? Media_Count { get; set; }
        /// <summary>
        /// Start offset for paging, i.e. media_offset=20 starts presenting media from and including offset 20
        /// </summary>
        public int? Media_Offset { get; set; }
        public MediaType? Media_Type { get; set; }
        public string Thumbnail_Size { get; set; }
        public string Unique_Media_Id { get; set; }
        public bool? Editorial { get; set; }
        public bool? AdultFilter { get; set; }
        public string Folder_Ids { get; set; }
        public ReturnFieldsHelper Return_Values { get; set; }

        /// <summary>
        /// Specifies whether the search should use the colourbox download endpoint.
        /// </summary>
        public bool? InColourboxOnly { get; set; }

        /// <summary>
        /// Builds the relative request path. Each set property becomes a lower-cased key, e.g.
        /// Media_Count = 20 gives "search?media_count=20". With nothing set, only the "?" is cut
        /// and "search" is returned.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("search?");
            if (InColourboxOnly.HasValue && InColourboxOnly.Value)
            {
                sb = new StringBuilder("search/colourbox/download?");
            }
            // Reflection does not promise an order, so the parameter order in the string is not
            // fixed.
            foreach (var p in GetType().GetProperties())
            {
                object val = p.GetValue(this, null);
                // Unset nullable and blank values are left out of the query.
                if (val == null || string.IsNullOrWhiteSpace(val.ToString()))
                {
                    continue;
                }

                // fId stays 0 when the value is not a single number.
                int fId;
                int.TryParse(val.ToString(), out fId);
                // && binds tighter than ||. InColourboxOnly is never sent, and Folder_Ids is only
                // left out when Wrapper.IsColourbox accepts it.
                if (p.Name.Equals("InColourboxOnly", System.StringComparison.CurrentCultureIgnoreCase)
                    || p.Name.Equals("Folder_Ids", System.StringComparison.CurrentCultureIgnoreCase) && Wrapper.IsColourbox(fId))
                    continue;
                // Values are escaped, but "+" stays: it joins the query terms and the return fields.
                sb.Append(p.Name.ToLower()).Append("=").Append(System.Uri.EscapeDataString(val.ToString()).Replace("%2B", "+")).Append("&");
            }
            // remove tailed &
            return sb.ToString(0, sb.Length - 1);
        }
    }
}
