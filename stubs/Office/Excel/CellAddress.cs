// Part of the Excel stand-in: A1-style addresses ("$B$8", "'My sheet'!A1:C3", "A:C", "8:8") and R1C1 ones.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    internal static class CellAddress
    {
        internal const int MaxRow = 1048576;
        internal const int MaxColumn = 16384;

        private static readonly Regex A1Area = new Regex(
            @"^(?:(?:'(?<sheet>(?:[^']|'')+)'|(?<sheet>[^'!:=]+))!)?" +
            @"(?:(?<c1>\$?[A-Za-z]{1,3})(?<r1>\$?\d+)?(?::(?<c2>\$?[A-Za-z]{1,3})(?<r2>\$?\d+)?)?|(?<rr1>\$?\d+):(?<rr2>\$?\d+))$");

        /// <summary>
        /// Only absolute R1C1 cells and areas are read: relative forms such as R[1]C, and whole
        /// rows or columns such as R2, are rejected, though Excel reads them.
        /// </summary>
        private static readonly Regex R1C1Area = new Regex(
            @"^(?:(?:'(?<sheet>(?:[^']|'')+)'|(?<sheet>[^'!:=]+))!)?R(?<r1>\d+)C(?<c1>\d+)(?::R(?<r2>\d+)C(?<c2>\d+))?$",
            RegexOptions.IgnoreCase);

        private static readonly Regex PlainSheetName = new Regex(@"^[A-Za-z_][A-Za-z0-9_.]*$");

        internal static string ColumnName(int column)
        {
            string name = "";
            for (; column > 0; column = (column - 1) / 26)
                name = (char)('A' + (column - 1) % 26) + name;
            return name;
        }

        internal static int ColumnNumber(string letters)
        {
            int n = 0;
            foreach (char ch in letters.TrimStart('$').ToUpperInvariant())
                n = n * 26 + (ch - 'A' + 1);
            return n;
        }

        /// <summary>Reads an A1 or R1C1 area with an optional sheet part; false if the text is neither.</summary>
        internal static bool TryParse(string text, out string sheet, out int row1, out int col1, out int row2, out int col2)
        {
            sheet = null; row1 = col1 = row2 = col2 = 0;
            text = (text ?? "").Trim().TrimStart('=');
            // A union such as A1,C3, which Excel's Range accepts, matches neither pattern, so
            // TryParse returns false.
            var m = A1Area.Match(text);
            if (m.Success)
            {
                if (m.Groups["sheet"].Success) sheet = m.Groups["sheet"].Value.Replace("''", "'");
                if (m.Groups["rr1"].Success)
                {
                    row1 = Number(m.Groups["rr1"].Value); row2 = Number(m.Groups["rr2"].Value);
                    col1 = 1; col2 = MaxColumn;
                }
                else if (m.Groups["r1"].Success)
                {
                    col1 = ColumnNumber(m.Groups["c1"].Value); row1 = Number(m.Groups["r1"].Value);
                    if (m.Groups["c2"].Success != m.Groups["r2"].Success) return false;
                    col2 = m.Groups["c2"].Success ? ColumnNumber(m.Groups["c2"].Value) : col1;
                    row2 = m.Groups["r2"].Success ? Number(m.Groups["r2"].Value) : row1;
                }
                else
                {
                    if (!m.Groups["c2"].Success || m.Groups["r2"].Success) return false;
                    col1 = ColumnNumber(m.Groups["c1"].Value); col2 = ColumnNumber(m.Groups["c2"].Value);
                    row1 = 1; row2 = MaxRow;
                }
            }
            else
            {
                m = R1C1Area.Match(text);
                if (!m.Success) return false;
                if (m.Groups["sheet"].Success) sheet = m.Groups["sheet"].Value.Replace("''", "'");
                row1 = Number(m.Groups["r1"].Value); col1 = Number(m.Groups["c1"].Value);
                row2 = m.Groups["r2"].Success ? Number(m.Groups["r2"].Value) : row1;
                col2 = m.Groups["c2"].Success ? Number(m.Groups["c2"].Value) : col1;
            }
            if (row1 > row2) { var t = row1; row1 = row2; row2 = t; }
            if (col1 > col2) { var t = col1; col1 = col2; col2 = t; }
            return row1 >= 1 && col1 >= 1 && row2 <= MaxRow && col2 <= MaxColumn;
        }

        private static int Number(string text) => int.Parse(text.TrimStart('$'), CultureInfo.InvariantCulture);

        internal static string Format(int row1, int col1, int row2, int col2, bool rowAbsolute = true, bool columnAbsolute = true,
            XlReferenceStyle style = XlReferenceStyle.xlA1)
        {
            if (style == XlReferenceStyle.xlR1C1)
                return "R" + row1 + "C" + col1 + (row1 == row2 && col1 == col2 ? "" : ":R" + row2 + "C" + col2);
            string r = rowAbsolute ? "$" : "", c = columnAbsolute ? "$" : "";
            if (col1 == 1 && col2 == MaxColumn) return r + row1 + ":" + r + row2;
            if (row1 == 1 && row2 == MaxRow) return c + ColumnName(col1) + ":" + c + ColumnName(col2);
            string first = c + ColumnName(col1) + r + row1;
            return row1 == row2 && col1 == col2 ? first : first + ":" + c + ColumnName(col2) + r + row2;
        }

        /// <summary>The sheet name as a reference writes it: quoted unless it is a plain word.</summary>
        internal static string QuoteSheet(string name) =>
            PlainSheetName.IsMatch(name) && !Regex.IsMatch(name, @"^[A-Za-z]{1,3}\d+$") ? name : "'" + name.Replace("'", "''") + "'";

        internal static bool IsMissing(object value) => value == null || value is System.Reflection.Missing;

        internal static bool IsCellReference(string text) => Regex.IsMatch(text, @"^\$?[A-Za-z]{1,3}\$?\d+$");
    }
}
