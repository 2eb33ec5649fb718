/*
 * Models one registry value kept as text, with one subclass per value kind whose GetValue decodes
 * StringValue into a string, int, long, byte array or string array. Key holds the full path, whose
 * first segment names a hive that BaseKey resolves through a fixed map, while SubKey drops that
 * segment. The static hex converters serve the subclasses. The cleanup methods open keys through
 * BaseKey and remove a key only when no value remains anywhere beneath it. Two comparers let
 * collections match values by identity alone or by identity plus data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace BRINENOR.Updater.CommonLibrary.Profile
{
  /// <summary>
  /// XmlInclude lets XmlSerializer read and write each of the six subclasses through a
  /// RegistryValue reference, so a new subclass needs its own entry here.
  /// </summary>
  [XmlInclude(typeof(RegistryQWordValue))]
  [XmlInclude(typeof(RegistryBinaryValue))]
  [XmlInclude(typeof(RegistryMultiStringValue))]
  [XmlInclude(typeof(RegistryStringValue))]
  [XmlInclude(typeof(RegistryDWordValue))]
  [XmlInclude(typeof(RegistryExpandStringValue))]
  public abstract class RegistryValue
  {
    #region "Member Variables"
    public const string KeySeparator = @"\";
    /// <summary>
    /// Maps each hive's full name, such as "HKEY_LOCAL_MACHINE", to its root key. The default
    /// comparer is case-sensitive, so Key must begin with the exact name, and an abbreviation like
    /// "HKLM" makes BaseKey throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, RegistryKey> baseKeyMap = new Dictionary<string, RegistryKey>()
    {
      {Registry.ClassesRoot.Name, Registry.ClassesRoot},
      {Registry.CurrentConfig.Name, Registry.CurrentConfig},
      {Registry.CurrentUser.Name, Registry.CurrentUser},
      {Registry.LocalMachine.Name, Registry.LocalMachine},
      {Registry.PerformanceData.Name, Registry.PerformanceData},
      {Registry.Users.Name, Registry.Users}
    };
    /// <summary>
    /// Set only through the constructor, so each subclass fixes its own kind and deserialization
    /// leaves it untouched.
    /// </summary>
    private RegistryValueKind kind;    
    #endregion

    protected RegistryValue(RegistryValueKind kind)
    {
      this.kind = kind;      
    }

    #region "Properties"
    /// <summary>
    /// Full path with the hive first, e.g. "HKEY_CURRENT_USER\Software\Vendor\Addins\Tool".
    /// </summary>
    public string Key { get; set; } 
    public string Name { get; set; }
    /// <summary>
    /// Data in the text form the subclass's GetValue decodes: unseparated hex for DWORD,
    /// comma-separated hex bytes for the binary kinds, plain text for strings.
    /// </summary>
    public string StringValue { get; set; }

    public RegistryValueKind Kind 
    {
      get { return kind; }
    }

    public RegistryKey BaseKey
    {
      // "HKEY_CURRENT_USER\Software\X" splits to "HKEY_CURRENT_USER", which resolves to
      // Registry.CurrentUser.
      get { return baseKeyMap[Key.Split('\\')[0]]; }
    }

    public string SubKey
    {
      // "HKEY_CURRENT_USER\Software\X" gives "Software\X". A Key without a separator gives the
      // whole Key, because IndexOf returns -1 and Substring starts at 0.
      get { return Key.Substring(Key.IndexOf(@"\") + 1); }
    }
    #endregion

    /// <summary>
    /// Key names that CleanupRegistryKey looks for as whole path segments.
    /// </summary>
    public static readonly string[] GalranoRootKeys = new string[] { 
      "SDPresentationEngine" };    
    
    public abstract object GetValue();

    /// <summary>
    /// Parses separator-delimited hex and skips empty entries, so "01,ff," gives {0x01, 0xFF}. Null
    /// or empty input returns null, and a non-hex entry makes Convert.ToByte throw.
    /// </summary>
    public static byte[] ConvertStringToByteArray(string stringValue, char separator)
    {
      byte[] binary = null;
      if (!string.IsNullOrEmpty(stringValue))
      {
        string[] splitted = stringValue.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        binary = new byte[splitted.Length];
        for (int i = 0; i < splitted.Length; i++)
        {
          binary[i] = Convert.ToByte(splitted[i], 16);
        }
      }
                    
      return binary;
    }

    /// <summary>
    /// Reads two hex digits at a time, so "0000002a" gives {0x00, 0x00, 0x00, 0x2A}. The length
    /// must be even, since an odd trailing digit makes Substring throw. Null or empty input returns
    /// null.
    /// </summary>
    public static byte[] ConvertStringToByteArray(string stringValue)
    {
      byte[] binary = null;
      if (!string.IsNullOrEmpty(stringValue))
      {
        int length = stringValue.Length;
        byte[] bytes = new byte[length / 2];
        for (int i = 0; i < length; i += 2)
        {
          bytes[i / 2] = Convert.ToByte(stringValue.Substring(i, 2), 16);
        }
        return bytes;
      }

      return binary;
    }

    /// <summary>
    /// Only the last segment of SubKey can be removed, and the result of the delete is discarded.
    /// </summary>
    public void CleanupKey()
    {
      //Delete the registry structure, if the registry structure
      //is empty after removing the provided registry data
      DeleteAddinsEmptyKey(this);
    }

    /// <summary>
    /// Deletes the first GalranoRootKeys entry found as a whole segment of SubKey, if it is empty.
    /// E.g. "Software\X\SDPresentationEngine\Y" removes "SDPresentationEngine" below "Software\X".
    /// </summary>
    public static void CleanupRegistryKey(RegistryValue regValue)
    {
      string structureRootKey = null;
      // The trailing separator lets a root key that is the last segment match too:
      // "Software\X\SDPresentationEngine" becomes "Software\X\SDPresentationEngine\".
      string currentSubKey = regValue.SubKey + KeySeparator;
      string galranoRootkey = null;
      int matchingIndex = -1;
      string matchWith;
      foreach (string item in GalranoRootKeys)
      {
        matchingIndex = -1;
        matchWith = KeySeparator + item + KeySeparator;
        // matchWith starts with a separator, so a match above index zero guarantees a non-empty
        // prefix to open.
        if ((matchingIndex = currentSubKey.IndexOf(matchWith)) > 0)
        {
          //Found the key
          structureRootKey = regValue.SubKey.Substring(0, matchingIndex);
          galranoRootkey = item;
          break;
        }
      }
      // With no match, structureRootKey stays null and nothing is deleted.
      if(!string.IsNullOrEmpty(structureRootKey))
      {
        // Opened writable because DeleteEmptyKey deletes below it. A missing key yields null,
        // which DeleteEmptyKey answers with false.
        using (RegistryKey rootKey = regValue.BaseKey.OpenSubKey(structureRootKey, true))
        {
          DeleteEmptyKey(rootKey, galranoRootkey);
        }
      }
    }

    /// <summary>
    /// Deletes the key below an 'Addins' key if it and all of its child keys are empty.
    /// </summary>
    /// <param name="regValue">The registry value whose key is cleaned up</param>
    private static bool DeleteAddinsEmptyKey(RegistryValue regValue)
    {
      // ToLower makes the test case-insensitive. "\addins\" must appear with a segment after it,
      // so a path ending in Addins is left alone.
      if (regValue.SubKey.ToLower().IndexOf(@"\addins\") < 1)
        return false;

      // "Software\V\Addins\Tool" splits into parent "Software\V\Addins" and segment "Tool". For
      // deeper paths, only the final segment is a deletion candidate.
      int index = regValue.SubKey.LastIndexOf(KeySeparator);
      if (index < 1)
        return false;
      string baseSubKey = regValue.SubKey.Substring(0, index);
      string sKey = regValue.SubKey.Substring(index + 1);

      if (string.IsNullOrWhiteSpace(baseSubKey) ||
        string.IsNullOrWhiteSpace(sKey))
        return false;

      using (RegistryKey rootKey = regValue.BaseKey.OpenSubKey(baseSubKey, true))
      {
        return DeleteEmptyKey(rootKey, sKey);
      }
    }

    /// <summary>
    /// Returns true only when subKey was removed. It returns false for a null baseKey, a missing
    /// key, or any value found beneath it.
    /// </summary>
    private static bool DeleteEmptyKey(RegistryKey baseKey, string subKey)
    {
      //Remove the sub-key only if neither it nor any of its child keys holds a value.
      if (baseKey != null)
      {
        using (RegistryKey sub = baseKey.OpenSubKey(subKey, true))
        {
          if (sub == null)
            return false; //Something is wrong

          if (sub.ValueCount > 0)
            return false; //A value was found in this or a child key

          //Recursively Check child-keys for any sub-keys or values
          foreach (string child in sub.GetSubKeyNames())
          {
            // Recursion keeps the same baseKey and extends the relative path, e.g. "Tool\Sub", so
            // every delete runs from one parent handle. A non-empty child stops the walk, but
            // children already deleted stay deleted.
            if (!DeleteEmptyKey(baseKey, subKey + KeySeparator + child))
              return false; //A value was found in the child key
          }

          //All child keys are deleted at this point, so the key itself can go
          if (sub.SubKeyCount == 0 &&
            sub.ValueCount == 0)
          {
            baseKey.DeleteSubKey(subKey);
            return true;
          }
        }
      }
      return false;
    }
    
  }

  public class RegistryStringValue : RegistryValue
  {
    public RegistryStringValue()
      :base(RegistryValueKind.String)
    {
    }

    public override object GetValue()
    {
      // Returned unchanged, null included.
      return StringValue;
    }
  }

  public class RegistryDWordValue : RegistryValue
  {
    public RegistryDWordValue()
      : base(RegistryValueKind.DWord)
    {
    }

    public override object GetValue()
    {
      // "0000002a" gives {00,00,00,2A}, most significant byte first.
      byte[] value = ConvertStringToByteArray(StringValue);

      //DWORD requires 4 bytes
      if (BitConverter.IsLittleEndian)
        Array.Reverse(value);
      return BitConverter.ToInt32(value, 0);
    }
  }

  public class RegistryQWordValue : RegistryValue
  {
    public RegistryQWordValue()
      : base(RegistryValueKind.QWord)
    {
    }

    public override object GetValue()
    {
      // Bytes are comma-separated here and treated as most significant first:
      // "00,00,00,00,00,00,00,2a" reversed gives 42.
      byte[] value = ConvertStringToByteArray(StringValue, ',');

      //QWORD requires 8 bytes
      if (BitConverter.IsLittleEndian)
        Array.Reverse(value);      
      return BitConverter.ToInt64(value, 0);
    }
  }

  public class RegistryBinaryValue : RegistryValue
  {
    public RegistryBinaryValue()
      : base(RegistryValueKind.Binary)
    {
    }
    
    public override object GetValue()
    {
      // Empty or null StringValue yields null.
      return ConvertStringToByteArray(StringValue, ',');      
    }
  }

  public class RegistryMultiStringValue : RegistryValue
  {
    public RegistryMultiStringValue()
      : base(RegistryValueKind.MultiString)
    {
    }

    public override object GetValue()
    {
      byte[] value = ConvertStringToByteArray(StringValue, ',');
      
      // UnicodeEncoding decodes the bytes as UTF-16 little-endian, two bytes per character.
      Encoding encoding = new UnicodeEncoding();
      string valueString = encoding.GetString(value);

      // Terminators are kept as empty entries: "61,00,00,00,00,00" decodes to "a\0\0" and splits
      // to {"a", "", ""}.
      return valueString.Split(new string[]{"\0"}, StringSplitOptions.None);
    }
  }

  public class RegistryExpandStringValue : RegistryValue
  {
    public RegistryExpandStringValue()
      : base(RegistryValueKind.ExpandString)
    {
    }

    public override object GetValue()
    {
      Encoding encoding = new UnicodeEncoding();
      byte[] value = ConvertStringToByteArray(StringValue, ',');
      // Any terminating NUL stays in the result, and variables are not expanded here.
      return encoding.GetString(value);
    }
  }

  //Compares type, key and name only, skips the value.
  public class KeyRegistryComparer : IEqualityComparer<RegistryValue>
  {
    public bool Equals(RegistryValue x, RegistryValue y)
    {
      // Strings compare ordinally, so keys that differ only in case count as different values.
      return x.GetType().Equals(y.GetType()) && x.Key.Equals(y.Key) && x.Name.Equals(y.Name);
    }

    public int GetHashCode(RegistryValue obj)
    {
      if (object.ReferenceEquals(obj, null))
        return 0;

      int keyHash = obj.Key == null ? 0 : obj.Key.GetHashCode();
      int nameHash = obj.Name == null ? 0 : obj.Name.GetHashCode();
      // Built from the same three fields Equals uses, so equal values always share a hash.
      return obj.GetType().GetHashCode() ^ keyHash ^ nameHash;
    }
  }

  /// <summary>
  /// Equal only when Key, Name, Kind and StringValue all match. Kind is compared instead of the
  /// runtime type.
  /// </summary>
  public class KeyValueRegistryComparer : IEqualityComparer<RegistryValue>
  {
    public bool Equals(RegistryValue x, RegistryValue y)
    {
      if (object.ReferenceEquals(x, y)) {
          return true;
      }
      if (object.ReferenceEquals(x, null) ||
        object.ReferenceEquals(y, null)) {
          return false;
      }
      // == on strings is ordinal and handles null, so two default values with null Name compare
      // equal.
      return ((((x.Key == y.Key) && 
        (x.Name == y.Name)) && 
        (x.Kind == y.Kind)) &&
        (x.StringValue == y.StringValue));
    }

    public int GetHashCode(RegistryValue obj)
    {
      //Check for null integrity
      if (System.Object.ReferenceEquals(obj, null))
        return 0;

      //Calulate for all attributes
      int keyHash = obj.Key == null ? 0 : obj.Key.GetHashCode();
      int nameHash = obj.Name == null ? 0 : obj.Name.GetHashCode();
      int kindHash = obj.Kind.GetHashCode();
      // StringValue is part of the hash, so values that differ only in data usually land in
      // different buckets.
      int valueHash = obj.StringValue == null ? 0 : obj.StringValue.GetHashCode();

      //Combine the hash codes uses bitwise-exclusive-OR operator
      return keyHash ^ nameHash ^ kindHash ^ valueHash;
    }
  }
}
