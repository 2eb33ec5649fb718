// Stand-in for the Oracle client's session globalization settings: the date format of the session.
namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleGlobalization
    {
        /// <summary>Oracle's date format (e.g. dd.mm.yyyy), by which the session reads date text.</summary>
        public string DateFormat { get; set; }

        /// <summary>The same format for MariaDB's STR_TO_DATE (dd.mm.yyyy gives %d.%m.%Y).</summary>
        internal string ToMariaDbFormat()
        {
            var f = (DateFormat ?? "").ToLowerInvariant();
            foreach (var pair in new[] { new[] { "yyyy", "%Y" }, new[] { "yy", "%y" }, new[] { "mm", "%m" }, new[] { "dd", "%d" },
                                         new[] { "hh24", "%H" }, new[] { "mi", "%i" }, new[] { "ss", "%s" } })
                f = f.Replace(pair[0], pair[1]);
            return f;
        }
    }
}
