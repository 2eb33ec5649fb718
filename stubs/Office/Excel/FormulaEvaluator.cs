// Part of the Excel stand-in: computes a cell's formula when it is read. It knows numbers, text, TRUE/FALSE,
// cell and block references (also on other sheets and across sheets, 'First:Last'!A1), defined names, the
// operators + - * / ^ & = <> < > <= >= and the functions SUM, AVERAGE, MIN, MAX, COUNT, IF, ROUND and ABS.
// A formula that refers to itself gives 0; anything else it does not know gives #NAME?.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    internal sealed class FormulaEvaluator
    {
        [ThreadStatic] private static HashSet<(Worksheet, int, int)> evaluating;

        private readonly Worksheet sheet;
        private readonly string text;
        private int pos;

        /// <summary>Cells of one or more blocks, as a reference evaluates before it is used.</summary>
        private sealed class Areas
        {
            internal readonly List<Range> List = new List<Range>();
        }

        private sealed class Failure : Exception
        {
            internal Failure(CellError error) { Error = error; }
            internal CellError Error { get; }
        }

        private FormulaEvaluator(Worksheet sheet, string text)
        {
            this.sheet = sheet;
            this.text = text;
        }

        internal static object Evaluate(Worksheet sheet, int row, int column, string formula)
        {
            if (evaluating == null) evaluating = new HashSet<(Worksheet, int, int)>();
            if (!evaluating.Add((sheet, row, column))) return 0d;
            try
            {
                var evaluator = new FormulaEvaluator(sheet, formula.Substring(1));
                var value = evaluator.Scalar(evaluator.Comparison());
                evaluator.SkipSpaces();
                return evaluator.pos < evaluator.text.Length ? CellError.Name : value;
            }
            catch (Failure failure)
            {
                return failure.Error;
            }
            finally
            {
                evaluating.Remove((sheet, row, column));
            }
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && text[pos] == ' ') pos++;
        }

        private bool Take(string token)
        {
            SkipSpaces();
            if (string.CompareOrdinal(text, pos, token, 0, token.Length) != 0) return false;
            pos += token.Length;
            return true;
        }

        private object Comparison()
        {
            var left = Concatenation();
            while (true)
            {
                string op = new[] { "<>", "<=", ">=", "=", "<", ">" }.FirstOrDefault(Take);
                if (op == null) return left;
                var l = Scalar(left);
                var r = Scalar(Concatenation());
                int c = Compare(l, r);
                left = op == "=" ? c == 0 : op == "<>" ? c != 0 : op == "<" ? c < 0 : op == ">" ? c > 0 : op == "<=" ? c <= 0 : c >= 0;
            }
        }

        private object Concatenation()
        {
            var left = Additive();
            while (Take("&")) left = Text(Scalar(left)) + Text(Scalar(Additive()));
            return left;
        }

        private object Additive()
        {
            var left = Term();
            while (true)
            {
                if (Take("+")) left = Number(Scalar(left)) + Number(Scalar(Term()));
                else if (Take("-")) left = Number(Scalar(left)) - Number(Scalar(Term()));
                else return left;
            }
        }

        private object Term()
        {
            var left = Power();
            while (true)
            {
                if (Take("*")) left = Number(Scalar(left)) * Number(Scalar(Power()));
                else if (Take("/"))
                {
                    double divisor = Number(Scalar(Power()));
                    if (divisor == 0) throw new Failure(CellError.Div0);
                    left = Number(Scalar(left)) / divisor;
                }
                else return left;
            }
        }

        private object Power()
        {
            var left = Unary();
            while (Take("^")) left = Math.Pow(Number(Scalar(left)), Number(Scalar(Unary())));
            return left;
        }

        private object Unary()
        {
            if (Take("-")) return -Number(Scalar(Unary()));
            if (Take("+")) return Unary();
            var value = Primary();
            return Take("%") ? Number(Scalar(value)) / 100 : value;
        }

        private object Primary()
        {
            SkipSpaces();
            if (pos >= text.Length) throw new Failure(CellError.Value);
            char ch = text[pos];
            if (Take("("))
            {
                var inner = Comparison();
                if (!Take(")")) throw new Failure(CellError.Name);
                return inner;
            }
            if (ch == '"')
            {
                var sb = new System.Text.StringBuilder();
                for (pos++; ; pos++)
                {
                    if (pos >= text.Length) throw new Failure(CellError.Name);
                    if (text[pos] == '"')
                    {
                        if (pos + 1 < text.Length && text[pos + 1] == '"') { sb.Append('"'); pos++; }
                        else { pos++; return sb.ToString(); }
                    }
                    else sb.Append(text[pos]);
                }
            }
            if (char.IsDigit(ch) || ch == '.')
            {
                int start = pos;
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                if (pos < text.Length && (text[pos] == 'E' || text[pos] == 'e'))
                {
                    pos++;
                    if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) pos++;
                    while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                }
                return double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
            }
            if (ch == '\'')
            {
                int end = pos + 1;
                var sb = new System.Text.StringBuilder();
                for (; end < text.Length; end++)
                {
                    if (text[end] != '\'') { sb.Append(text[end]); continue; }
                    if (end + 1 < text.Length && text[end + 1] == '\'') { sb.Append('\''); end++; continue; }
                    break;
                }
                if (end + 1 >= text.Length || text[end + 1] != '!') throw new Failure(CellError.Name);
                pos = end + 2;
                return Reference(sb.ToString());
            }
            string word = Word();
            if (word.Length == 0) throw new Failure(CellError.Name);
            if (pos < text.Length && text[pos] == '!') { pos++; return Reference(word); }
            if (pos < text.Length && text[pos] == ':' && !CellAddress.IsCellReference(word))
            {
                int save = pos++;
                string last = Word();
                if (pos < text.Length && text[pos] == '!') { pos++; return Reference(word + ":" + last); }
                pos = save;
            }
            if (Take("(")) return Function(word.ToUpperInvariant());
            if (CellAddress.IsCellReference(word)) { pos -= word.Length; return Reference(null); }
            if (word.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) return true;
            if (word.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return false;
            var name = sheet.Names.Find(word) ?? sheet.Parent.Names.Find(word) ?? throw new Failure(CellError.Name);
            // A name that refers to a constant or a formula rather than to a block gives #NAME?
            // here, whereas Excel evaluates what the name refers to.
            if (name.Sheet == null) throw new Failure(CellError.Name);
            var areas = new Areas();
            areas.List.Add(name.RefersToRange);
            return areas;
        }

        private string Word()
        {
            int start = pos;
            while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_' || text[pos] == '.' || text[pos] == '$')) pos++;
            return text.Substring(start, pos - start);
        }

        /// <summary>A cell or block after an optional sheet part ("Sheet", or "First:Last" for the sheets between).</summary>
        private Areas Reference(string sheets)
        {
            SkipSpaces();
            string first = Word(), last = first;
            if (pos < text.Length && text[pos] == ':') { pos++; last = Word(); }
            if (!CellAddress.TryParse(first + ":" + last, out _, out int r1, out int c1, out int r2, out int c2))
                throw new Failure(CellError.Ref);
            var targets = new List<Worksheet>();
            if (sheets == null) targets.Add(sheet);
            else
            {
                var parts = sheets.Split(':');
                var from = sheet.Parent.FindSheet(parts[0]);
                var to = sheet.Parent.FindSheet(parts[parts.Length - 1]);
                if (from == null || to == null) throw new Failure(CellError.Ref);
                int a = from.Index, b = to.Index;
                for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) targets.Add(sheet.Parent.SheetList[i - 1]);
            }
            var areas = new Areas();
            foreach (var target in targets) areas.List.Add(target.Area(r1, c1, r2, c2));
            return areas;
        }

        private object Function(string function)
        {
            var args = new List<object>();
            if (!Take(")"))
            {
                do args.Add(Comparison()); while (Take(","));
                if (!Take(")")) throw new Failure(CellError.Name);
            }
            switch (function)
            {
                case "SUM": return Numbers(args).Sum();
                case "AVERAGE":
                    var all = Numbers(args).ToList();
                    if (all.Count == 0) throw new Failure(CellError.Div0);
                    return all.Average();
                case "MIN": return Numbers(args).DefaultIfEmpty(0).Min();
                case "MAX": return Numbers(args).DefaultIfEmpty(0).Max();
                // COUNT goes through Numbers, so a text argument gives #VALUE! and an error cell
                // in a referenced block makes the whole result that error; Excel's COUNT skips
                // both and counts only the numbers.
                case "COUNT": return (double)Numbers(args).Count();
                case "IF":
                    if (args.Count < 2) throw new Failure(CellError.Value);
                    var condition = Scalar(args[0]);
                    bool yes = condition is bool b ? b : Number(condition) != 0;
                    return yes ? Scalar(args[1]) : args.Count > 2 ? Scalar(args[2]) : (object)false;
                case "ROUND":
                    if (args.Count != 2) throw new Failure(CellError.Value);
                    // Math.Round accepts only 0 to 15 digits and throws
                    // ArgumentOutOfRangeException otherwise, so ROUND(1234,-2) fails here instead
                    // of giving 1200 as in Excel; that exception is not a Failure, so it passes
                    // out of Evaluate.
                    return Math.Round(Number(Scalar(args[0])), (int)Number(Scalar(args[1])), MidpointRounding.AwayFromZero);
                case "ABS":
                    if (args.Count != 1) throw new Failure(CellError.Value);
                    return Math.Abs(Number(Scalar(args[0])));
                default:
                    throw new Failure(CellError.Name);
            }
        }

        /// <summary>The numbers among the arguments: in references only number cells count, as in Excel.</summary>
        private IEnumerable<double> Numbers(IEnumerable<object> args)
        {
            foreach (var arg in args)
            {
                if (arg is Areas areas)
                {
                    foreach (var range in areas.List)
                        foreach (var cell in range.Sheet.CellsIn(range.Row1, range.Col1, range.Row2, range.Col2).ToList())
                        {
                            var value = range.Sheet.ValueOf(cell.Key.Item1, cell.Key.Item2);
                            if (value is CellError e) throw new Failure(e);
                            if (value is double d) yield return d;
                            else if (value is DateTime t) yield return t.ToOADate();
                        }
                }
                else yield return Number(arg);
            }
        }

        /// <summary>The value of a single-cell reference; a block used as one value is #VALUE!.</summary>
        private object Scalar(object value)
        {
            if (value is Areas areas)
            {
                var range = areas.List.Count == 1 ? areas.List[0] : null;
                if (range == null || range.Row1 != range.Row2 || range.Col1 != range.Col2) throw new Failure(CellError.Value);
                value = range.Sheet.ValueOf(range.Row1, range.Col1);
            }
            if (value is CellError e) throw new Failure(e);
            return value;
        }

        private static double Number(object value)
        {
            switch (value)
            {
                case null: return 0;
                case double d: return d;
                case bool b: return b ? 1 : 0;
                case DateTime t: return t.ToOADate();
                // Empty text counts as 0 here, while Excel gives #VALUE! for arithmetic on "" (an
                // empty cell is 0 in both).
                case string s when s.Length == 0: return 0;
                case string s when double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out var n): return n;
                default: throw new Failure(CellError.Value);
            }
        }

        private static string Text(object value)
        {
            switch (value)
            {
                case null: return "";
                case double d: return d.ToString(CultureInfo.CurrentCulture);
                case bool b: return b ? "TRUE" : "FALSE";
                case DateTime t: return t.ToOADate().ToString(CultureInfo.CurrentCulture);
                default: return value.ToString();
            }
        }

        /// <summary>Excel's order: numbers before text before logical values; text ignores case.</summary>
        private static int Compare(object left, object right)
        {
            int Rank(object v) => v is bool ? 2 : v is string ? 1 : 0;
            if (left == null) left = right is string ? (object)"" : right is bool ? (object)false : 0d;
            if (right == null) right = left is string ? (object)"" : left is bool ? (object)false : 0d;
            if (Rank(left) != Rank(right)) return Rank(left).CompareTo(Rank(right));
            if (left is string a) return string.Compare(a, (string)right, StringComparison.CurrentCultureIgnoreCase);
            if (left is bool x) return x.CompareTo((bool)right);
            return Number(left).CompareTo(Number(right));
        }
    }
}
