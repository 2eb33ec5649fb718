/*
 * Reads registry export text line by line and groups value lines under the most recent bracketed
 * key header. It joins lines that end in a backslash and turns each group into RegistryValue
 * objects through a regular expression. Parse gathers value text for the current key and flushes
 * it to ExtractValues when the next header or the end of input arrives. ExtractValues runs the
 * matcher, and ParseValue picks the subclass from the type prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BRINENOR.Updater.CommonLibrary.Profile;

namespace BRINENOR.Updater.CommonLibrary
{
  public class RegFileParser
  {
    public const string ContinueLineMark = @"\";
    public const string RegFileExtension = ".reg";
    public const string RegFileSearchPattern = "*.reg";
    /// <summary>
    /// Group 1 is "@" or the quoted name, group 2 the type prefix (empty for quoted strings) and
    /// group 3 the data. Each value ends at the line break AppendLine puts after it ("\r\n" on
    /// Windows, "\n" elsewhere).
    /// </summary>
    private const string Pattern = @"(@|\"".*\"")=(dword:|hex:|hex\(b\):|hex\(7\):|hex\(2\):|(?=\""))(.*?)\r?$";
    public static char[] ContinueLineChars = new char[] { '\\' };
    private const string DWORD_REG = "dword:";
    private const string BINARY_REG = "hex:";
    private const string QWORD_REG = "hex(b):";
    private const string STRING_REG = "";
    private const string MULTI_STRING_REG = "hex(7):";
    private const string EXPAND_STRING_REG = @"hex(2):";

    /// <summary>
    /// Multiline makes $ match at each line end, so every value in a key's accumulated text becomes
    /// its own match.
    /// </summary>
    public Regex ValueMatcher = new Regex(
      Pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);

    public IList<RegistryValue> Parse(StreamReader reader)
    {
      List<RegistryValue> values = new List<RegistryValue>();
      string key = null;
      StringBuilder value = new StringBuilder();
      bool continueLine = false;
      while (reader.Peek() >= 0)
      {
        // After Trim, continuation lines begin with hex digits and survive the filter below only
        // while continueLine is set.
        string line = reader.ReadLine().Trim();

        //Skip blank lines and comments
        if (string.IsNullOrEmpty(line) ||
          (line[0] != '[' &&
          line[0] != '"' &&
          line[0] != '@' &&
          continueLine == false))
        {
          // A blank or unrecognised line also ends any pending continuation.
          continueLine = false;
          continue;
        }

        // A line starting with "[" but not ending with "]" falls through and is treated as value
        // text.
        if (line.StartsWith("[") && line.EndsWith("]")) //Key line
        {
          continueLine = false;
          // Flushes the previous key's values before switching; text seen before the first header
          // is discarded here by value.Clear().
          if (!string.IsNullOrEmpty(key))
            values.AddRange(ExtractValues(key, value.ToString()));
          value.Clear();
          key = line.Trim('[', ']');
          continue;
        }
        
        //A value
        continueLine = line.EndsWith(@"\");
        if (continueLine)
          value.Append(line.TrimEnd(ContinueLineChars));
        else
          value.AppendLine(line.TrimEnd(ContinueLineChars));
      }

      // The last key has no following header, so it is flushed here.
      if (!string.IsNullOrEmpty(key))
        values.AddRange(ExtractValues(key, value.ToString()));
      return values;
    }

    #region "Private Functions"
    private IEnumerable<RegistryValue> ExtractValues(string key, string valueStrings)
    {
      string keyName = string.Empty;
      foreach (Match match in ValueMatcher.Matches(valueStrings))
      {
        // "@" marks the default value and becomes a null Name; otherwise the surrounding quotes
        // are stripped.
        keyName = match.Groups[1].Value == "@" ? 
          null : match.Groups[1].Value.Trim('"');
        // The method is lazy, but AddRange in Parse enumerates it at once. Data quotes are also
        // stripped: "\"abc\"" gives "abc".
        yield return ParseValue(key,
          keyName, 
          match.Groups[2].Value, 
          match.Groups[3].Value.Trim('"'));
      }
    }

    private RegistryValue ParseValue(string key, string valueKey, string type, string value)
    {
      // The switch is case-sensitive, and a prefix the regex accepts without an entry here throws
      // InvalidOperationException.
      switch (type)
      {
        // Matches the empty group 2 that the lookahead produces for quoted strings.
        case STRING_REG :         
          return new RegistryStringValue() { Key = key, Name = valueKey, StringValue = value };          
        case DWORD_REG:
          return new RegistryDWordValue() { Key = key, Name = valueKey, StringValue = value };          
        case QWORD_REG:
          return new RegistryQWordValue() { Key = key, Name = valueKey, StringValue = value };          
        case MULTI_STRING_REG:          
          return new RegistryMultiStringValue() { Key = key, Name = valueKey, StringValue = value };          
        case EXPAND_STRING_REG:         
          return new RegistryExpandStringValue() { Key = key, Name = valueKey, StringValue = value };          
        case BINARY_REG:          
          return new RegistryBinaryValue() { Key = key, Name = valueKey, StringValue = value };          
        default:
          throw new InvalidOperationException("Registry type is not available.");
      }

    }

    #endregion
  }
}
