/*
 * Builds a reduced thumbnail from a cached image file, but only when that cached file is newer
 * than its source. It returns null when the source or cached file is missing or when the paths
 * cannot be read.
 */
using System;
using System.Drawing;
using System.IO;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Extensions;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
  public static class CacheItemExtension
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Despite the name, it returns an Image rather than a bool. The caller owns the returned
    /// thumbnail and must dispose it.
    /// </summary>
    public static Image Exists(this BRINENOR.EngineComponents.Configurations.Models.CacheItem cacheItem)
    {
      FileInfo sourceFile = null;
      FileInfo thumbnail = null;

      try
      {
        sourceFile = new FileInfo(cacheItem.SourceFile);
        thumbnail = new FileInfo(cacheItem.MapPath);
      }
      catch (Exception exception)
      {
        logger.LogExceptionTrace(exception);
        return null;
      }

      if (sourceFile != null && thumbnail != null && sourceFile.Exists)
      {
        if (thumbnail.Exists)
        {
          // The cached file is loaded only if the source was last written before it, so a source
          // edited after the cache was built yields null.
          Image source = sourceFile.LastWriteTime.CompareTo(thumbnail.LastWriteTime) < 0 ? Image.FromFile(thumbnail.FullName) : null;
          // The suffix test chooses the shrink factor. For MapPath "...\abc_3.png" with Identifier
          // "abc", the last '_' comes after "abc", so the Slides factor is used. Without such a
          // suffix, the Clipart factor is used.
          int shrinkFactor = (cacheItem.MapPath.LastIndexOf('_') > cacheItem.MapPath.LastIndexOf(cacheItem.Identifier))
            ? Configurations.Enums.ShopperType.Slides.ShrinkFactor() : Configurations.Enums.ShopperType.Clipart.ShrinkFactor();
          // This is integer division, so an 800-pixel width with a factor of 4 gives 200.
          Image thumb = source == null ? null : source.GetThumbnailImage(source.Width / shrinkFactor, source.Height / shrinkFactor, null, IntPtr.Zero);
          if (source != null)
          {
            // Disposing the full-size image releases the file handle that Image.FromFile keeps
            // open. The thumbnail is a separate image and stays valid.
            source.Dispose();
            source = null;
          }
          return thumb;
        }
      }

      return null;
    }
  }
}
