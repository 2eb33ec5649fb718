/*
 * Scans repository folders for content a shopper type can use. GetTopLevelDirectories first
 * confirms the root exists within a time limit, then lists each immediate subdirectory for which
 * IsValid finds, at any depth, a file passing the type's Filter. IsEmpty gives a plain check for
 * files or subdirectories.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
  public static class DirectoryExtensions
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The result is never null. An exception while enumerating is logged and the items collected
    /// before it are still returned.
    /// </summary>
    public static List<RepositoryItem> GetTopLevelDirectories(this DirectoryInfo directory, CommonLibrary.Enums.Repository repository, ShopperType shopperType)
    {
      var list = new List<RepositoryItem>();
      RepositoryItem repositoryItem = null;

      if (directory != null && CheckDirectoryExistsWithTimeout(directory.ToString(), shopperType.DirectoryExistsTimeoutSeconds()))
      {
        try
        {
          foreach (var subDirectory in directory.GetDirectories())
          {
            // Add top level directories to list if the directory has content to seed
            if (subDirectory.IsValid(shopperType))
            {
              repositoryItem = new RepositoryItem
              {
                Repository = repository,
                Name = subDirectory.Name,
                Path = subDirectory.FullName,
                ShopperType = shopperType,
                IsCustom = (repository == CommonLibrary.Enums.Repository.Local)
              };

              list.Add(repositoryItem);
            }
          }
        }
        catch (Exception exception)
        {
          logger.LogExceptionTrace(exception, string.Format("Directory {0} has exception ", directory));
        }
      }

      return list;
    }

    /// <summary>
    /// The search is depth-first and stops at the first matching file. A subdirectory that throws
    /// is logged inside its own call and counts as invalid, so its siblings are still searched.
    /// </summary>
    public static bool IsValid(this DirectoryInfo directory, ShopperType shopperType)
    {
      try
      {
        // RETURN EARLY -- DIRECTORY HAS A FILE IN IT

        foreach (var file in directory.GetFiles())
        {
          if (file.Filter(shopperType)) 
          {
            return true;
          }
        }

        // RETURN EARLY -- DIRECTORY HAS A VALID SUBDIRECTORY IN IT
        foreach (var subDirectory in directory.GetDirectories())
        {
          if (subDirectory.IsValid(shopperType))
          {
            return true;
          }
        }
      }
      catch (Exception exception)
      {
        logger.LogExceptionTrace(exception, string.Format("Directory {0} has exception", directory));
      }

      return false;
    }



    /// <summary>
    /// This does not catch exceptions, so a missing or inaccessible directory makes GetFiles throw
    /// to the caller.
    /// </summary>
    public static bool IsEmpty(this DirectoryInfo directory)
    {
      return directory.GetFiles().Length == 0 && directory.GetDirectories().Length == 0;
    }


    /// <summary>
    /// The existence check runs on a separate task so a slow path cannot block the caller past the
    /// timeout. For example, 5 seconds gives a 5000 ms wait.
    /// </summary>
    private static bool CheckDirectoryExistsWithTimeout(string dirPath, int secondsTimeout)
    {
      bool dirExist = false;

      if (null == dirPath)
      {
        return dirExist;
      }

      int timeoutMilliseconds = secondsTimeout * 1000;

      var task = Task.Factory.StartNew(path =>
      {
        try
        {
          DirectoryInfo dirInfo = new DirectoryInfo((string)path);
          // This captured local is the only way the task reports its result.
          dirExist = dirInfo.Exists;

        }
        catch (Exception exception)
        {
          logger.LogExceptionTrace(exception);
        }
      }, dirPath);


      try
      {
        // Wait returns false on timeout rather than throwing. dirExist then keeps its false value
        // while the task keeps running in the background.
        task.Wait(timeoutMilliseconds);

      }
      catch (Exception exception)
      {
        logger.LogExceptionTrace(exception);
      }

      return dirExist;
    }



  }


}
