/*
 * Works out which cached XML content describes a cache's folder, rebuilding it only when the
 * folder tree has changed. GenerateContent first checks the cache with IsValid and then asks
 * WasModified whether the stored XML at CachePath\<identifier>.xml is missing or older than the
 * folder tree. If either is true, it has XmlGenerator write a new file. Otherwise it points at the
 * existing file. Any failure leaves the cache's own XmlFile as the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
  public static class CacheExtensions
  {
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();


    /// <summary>
    /// Returns cache.XmlFile unchanged when the cache is invalid, the folder is empty, or an
    /// exception is thrown. Otherwise it returns a new ContentXml whose Name is the file name
    /// without its extension.
    /// </summary>
    public static ContentXml GenerateContent(this Cache cache, ShopperType shopperType)         
    {
      ContentXml content = cache.XmlFile;
      // Check to see if the cache is valid
      if (IsValid(cache))
      {
        try
        {
          DirectoryInfo rootDirectory = new DirectoryInfo(cache.Path);

          // An empty folder keeps the fallback content instead of producing an XML file with
          // nothing in it.
          if (!rootDirectory.IsEmpty())   
          {
            string fileName;
            if (rootDirectory.FullName.WasModified(cache.CachePath))
            {

                fileName = Business.XmlGenerator<Models.Parent>.GenerateXml(rootDirectory.FullName, cache.CachePath, shopperType, shopperType.NodeType());
                content = new ContentXml { Name = Path.GetFileNameWithoutExtension(fileName), FilePath = fileName };

              }
              else
              {
                // This must build the same path WasModified checks, CachePath\<identifier>.xml, so
                // the existing file it reuses is the one that was compared.
                fileName = cache.CachePath + "\\" + rootDirectory.FullName.GetIdentifier() + ".xml";
                content = new ContentXml { Name = Path.GetFileNameWithoutExtension(fileName), FilePath = fileName }; 
            }
          }
        }
        catch (Exception exception)
        {
          logger.LogExceptionTrace(exception);
        }
      }

      return content;
    }

    /// <summary>
    /// Each condition is checked only if the previous one held. If Path or Identifier is empty, or
    /// Path.GetIdentifier() differs from Identifier, or CachePath is empty or not an existing
    /// directory, the result is false. A null cache also gives false.
    /// </summary>
    public static bool IsValid(this Cache cache)
    {

      bool returnValue = false;
      if (cache != null)
      {
        returnValue = (!string.IsNullOrEmpty(cache.Path) && !string.IsNullOrEmpty(cache.Identifier));
        returnValue = returnValue ? cache.Path.GetIdentifier().Equals(cache.Identifier) : false;
        returnValue = returnValue ? !string.IsNullOrEmpty(cache.CachePath) ? Directory.Exists(cache.CachePath) : false : false;
      }

      return returnValue;
    }      

    [Obsolete("", true)]
    private static List<ContentXml> GenerateContents(this Cache cache, ShopperType shopperType)
    {
      var returnValue = new List<ContentXml>();

      if (IsValid(cache))
      {
        try
        {
          var rootDirectory = new DirectoryInfo(cache.Path);
          if (rootDirectory.GetDirectories().Length > 0)
          {
            foreach (DirectoryInfo directory in rootDirectory.GetDirectories())
            {
              if (!directory.IsEmpty() && directory.FullName.WasModified(cache.CachePath))
              {
                var fileName = Business.XmlGenerator<Models.Parent>.GenerateXml(directory.FullName, cache.CachePath, shopperType, shopperType.NodeType());
                returnValue.Add(new ContentXml { Name = Path.GetFileNameWithoutExtension(fileName), FilePath = fileName });
              }
            }
          }
          else if (!rootDirectory.IsEmpty() && rootDirectory.FullName.WasModified(cache.CachePath))
          {
            var fileName = Business.XmlGenerator<Models.Parent>.GenerateXml(rootDirectory.FullName, cache.CachePath, shopperType, shopperType.NodeType());
            returnValue.Add(new ContentXml { Name = Path.GetFileNameWithoutExtension(fileName), FilePath = fileName });
          }
        }
        catch (Exception exception)
        {
          logger.LogExceptionTrace(exception);
        }
      }

      return returnValue.Count > 0 ? returnValue : null;
    }
  }
}
