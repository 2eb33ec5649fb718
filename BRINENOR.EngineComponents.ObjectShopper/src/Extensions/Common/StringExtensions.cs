/*
 * Holds path and string helpers used by the cache and shopper code: file checksums, directory
 * creation, cache staleness checks, parsing of custom PowerPoint property strings, and per-type
 * item counts. WasModified looks for the cached XML at CachePath\<identifier>.xml. If it exists,
 * CheckSubfolders recursively compares folder timestamps against that file, and a missing file
 * always counts as modified.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.OpenXML.PowerPoint;
namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
  public static class StringExtensions
  {
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Returns the MD5 of the file's bytes as hyphenated hex pairs such as "3F-A1-...". It returns
    /// an empty string if the file cannot be opened or read.
    /// </summary>
    public static string GenerateChecksum(this string fileName)
    {
      try
      {
        using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
          using (var md5 = new MD5CryptoServiceProvider())
          {
            return BitConverter.ToString(md5.ComputeHash(stream));
          }
        }
      }
      catch (Exception exception)
      {
        logger.LogExceptionTrace(exception);
        return string.Empty;
      }
    }

    /// <summary>
    /// The path is returned even if creating the directory failed, so callers cannot assume it
    /// exists.
    /// </summary>
    public static string AppendDirectory(this string directoryPath, string directoryName)
    {
      var returnValue = directoryPath + "\\" + directoryName;
      if (!Directory.Exists(returnValue))
      {
        try
        {
          Directory.CreateDirectory(returnValue);
        }
        catch (Exception exception)
        {
          logger.LogExceptionTrace(exception, string.Format("Creating directory {0} --", returnValue));
        }

      }
      return returnValue;
    }

    /// <summary>
    /// Returns true when the XML does not exist or cannot be opened. Otherwise it returns true only
    /// if the folder or a descendant folder was written after the XML.
    /// </summary>
    public static bool WasModified(this string contentFolderPath, string cachePath)
    {
      var xmlFileName = cachePath + "\\" + contentFolderPath.GetIdentifier() + ".xml";
      FileInfo xmlFile = null;

      if (File.Exists(xmlFileName))
      {
        try
        {
          xmlFile = new FileInfo(xmlFileName);
        }
        catch (Exception exception)
        {
          logger.LogExceptionTrace(exception);
        }
      }

      if (xmlFile != null)
      {
        return CheckSubfolders(contentFolderPath, xmlFile);
      }
      return true;
    }



    /// <summary>
    /// Expects exactly four '|'-separated fields, as in "deck|12|15|checksum". Any other field
    /// count, or an empty input, gives null. Non-numeric ID fields make Convert.ToInt32 throw.
    /// </summary>
    public static PowerPointProperty ConvertToPowerPointProperty(this string customProperty)
    {
      if (!string.IsNullOrEmpty(customProperty))
      {
        var propertyValues = customProperty.Split('|');

        if (propertyValues.Length == 4)
        {
          return new PowerPointProperty
          {
            Presentation = propertyValues[0],
            SourceSlideID = Convert.ToInt32(propertyValues[1]),
            DestinationSlideID = Convert.ToInt32(propertyValues[2]),
            CheckSum = propertyValues[3]
          };
        }
      }

      return null;
    }

    /// <summary>
    /// Takes the text after the last dot of the last backslash segment, so "C:\a\deck.v2.pptx"
    /// gives ".pptx". A path without a backslash, such as "deck.pptx", gives an empty string.
    /// </summary>
    public static string GetExtension(this string filePath)
    {
      if (filePath.Contains("\\"))
      {
        var folderpieces = filePath.Split('\\');
        if (folderpieces[folderpieces.Length - 1].Contains("."))
        {
          var extensionpieces =
            folderpieces[folderpieces.Length - 1].Split('.');
          return "." + extensionpieces[extensionpieces.Length - 1];
        }
      }

      return string.Empty;
    }

    public static bool Exists(this string xmlFileName)
    {
      return File.Exists(xmlFileName);
    }

    /// <summary>
    /// Only files directly in the folder are checked, not those in subfolders. A null result from
    /// ToDirectory counts as having no files.
    /// </summary>
    public static bool HasFiles(this string folderPath, ShopperType shopperType)
    {
      var dirInfo = folderPath.ToDirectory();

      if (dirInfo != null)
      {
        foreach (var subFile in dirInfo.GetFiles())
        {
          if (subFile.Filter(shopperType))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Text always counts 0. Slides counts the slides in a presentation file and gives 0 for a
    /// folder. Other types count the filtered files directly in the folder.
    /// </summary>
    public static int GetItemsCount(this ShopperType shopperType, string parentPath)
    {
      switch (shopperType)
      {
        case ShopperType.Text:
          return 0;
        case ShopperType.Slides:
          if (parentPath.IsDirectory()) return 0;
          return PresentationXml.GetSlidesCount(parentPath);
        default:
          var parent = parentPath.ToDirectory();
          if(parent == null || !parent.Exists) return 0;
          return parent.GetFiles().Count(file => file.Filter(shopperType));
      }
    }

    /// <summary>
    /// A folder keeps its full last name, while a file loses its extension. A missing path makes
    /// GetAttributes throw, which gives "".
    /// </summary>
    public static string GetFileNameFromPath(this string filePath)
    {
      try
      {
        return (File.GetAttributes(filePath) & FileAttributes.Directory) == FileAttributes.Directory
                     ? Path.GetFileName(filePath) : Path.GetFileNameWithoutExtension(filePath);
      }
      catch (Exception exception)
      {
        logger.LogExceptionTrace(exception);
        return "";
      }
    }

    public static bool IsDirectory(this string path)
    {
      // Directory.Exists is checked first so GetAttributes is never called on a missing path.
      return Directory.Exists(path) && (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
    }

    /// <summary>
    /// Recurses through every subfolder until one has a LastWriteTime later than the XML's. An
    /// exception ends that branch with false, so an unreadable folder counts as unmodified.
    /// </summary>
    private static bool CheckSubfolders(this string subfolderPath, FileInfo xmlFile)
    {
      try
      {
        var targetFolder = new DirectoryInfo(subfolderPath);
        if (targetFolder.LastWriteTime.CompareTo(xmlFile.LastWriteTime) > 0)
        {
          return true;
        }

        foreach (var subDirectory in targetFolder.GetDirectories())
        {
          var directoryModified = CheckSubfolders(subDirectory.FullName, xmlFile);
          if (directoryModified)
          {
            return true;
          }
        }
      }
      catch (Exception exception)
      {
        logger.LogExceptionTrace(exception);
      }

      return false;
    }

  }
}
