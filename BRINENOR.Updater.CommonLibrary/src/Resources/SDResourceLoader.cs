/*
 * Loads localization.xml from each folder in a given list, in list order. Folders without the file
 * are skipped, and files that fail to load are logged so they don't stop the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.CommonLibrary.Logging;

namespace BRINENOR.Updater.CommonLibrary.Resources
{
  public class SDResourceLoader        
  {
    private const string resourceFileName = "localization.xml";
    private readonly List<string> resourceLocations;

    public SDResourceLoader(List<string> resLocations)
    {
      resourceLocations = resLocations;
    }

    public List<SDResourceContainer> LoadResources()
    {
      // A null list yields an empty result rather than an exception.
      if (resourceLocations == null)
        return new List<SDResourceContainer>();

      List<SDResourceContainer> resourceList = new List<SDResourceContainer>();
      string resourcePath;
      foreach (string folder in resourceLocations)
      {
        resourcePath = SDHelper.PathCombine(folder, resourceFileName);
        if (!File.Exists(resourcePath))
          continue;

        try
        {
          // The list keeps folder order, which SDResourceManager later uses as lookup priority.
          resourceList.Add(XmlUtil.LoadXmlFile<SDResourceContainer>(resourcePath));
        }
        catch (Exception ex)
        {
          // The failing file is left out and loading continues with the next folder.
          SharedLogger.Instance.WriteError(ex);   
        }
      }
      return resourceList;
    }    
  }

  public static class SDResourceLocations
  {
    /// <summary>
    /// Earlier folders win, because lookups return the first valid match: user settings come first
    /// and the executing folder last. The list is built when the class is first used.
    /// </summary>
    private static List<string> commonLocations = new List<string>() { 
      ApplicationSettings.UserSettingsFolder,
      ApplicationSettings.AppDataSettingsFolder, 
      ApplicationSettings.CommonSettingsFolder, 
      ApplicationSettings.ExecutingFolder };

    public static List<string> CommonLocations
    {
      get { return commonLocations; }
    }
  }
}
