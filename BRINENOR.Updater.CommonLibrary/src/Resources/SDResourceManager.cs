/*
 * Looks up localized strings across loaded containers in list order, returning the first value for
 * the key that passes SDHelper.ValidateFormat, or else the caller's default. SDResourceProvider
 * builds the loader, manager and SDResources wrapper when it finds its static field null, then
 * keeps the result.
 */
using System;
using System.Collections.Generic;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary.Resources
{
  public class SDResourceManager
  {
    private List<SDResourceContainer> resourceList;

    public SDResourceManager(List<SDResourceContainer> resourceContainerList)
    {
      resourceList = resourceContainerList;
    }

    #region "Public Methods"
    public string Get(string key, string defaultValue = "")
    {
      foreach (SDResourceContainer container in resourceList)
      {
        // A file without an Items element deserializes with null Items and is skipped.
        if (container == null || container.Items == null)
          continue;

        string value = GetValue(key, container.Items);
        // A value that fails ValidateFormat doesn't end the search; the next container is tried.
        if (value != null && SDHelper.ValidateFormat(value))
          return value;
      }

      return defaultValue;
    }    
    #endregion

    #region "Private Methods"
    private string GetValue(string key, List<SDResourceItem> resourceItems)
    {
      // Keys compare ordinally and case-sensitively, and only the first item with the key counts.
      SDResourceItem item = resourceItems.Find(candidate => string.Equals(candidate.Key, key));
      if (item != null)
        return item.Value;
      return null;
    }
    #endregion
  }

  public class SDResourceProvider
  {
    #region "Properties"
    public static SDResources Instance
    {
      get
      {
        // Resources are loaded from disk only here, so files added later aren't seen until a new
        // instance is built.
        if (resources == null)
        {
          //Load all of them
          SDResourceLoader loader = new SDResourceLoader(SDResourceLocations.CommonLocations);
          List<SDResourceContainer> resourceList = loader.LoadResources();
          SDResourceManager manager = new SDResourceManager(resourceList);
          resources = SDResources.CreateInstance(manager);
        }
        return resources;
      }
    }
    
    #endregion

    #region "Private Member Variables"    
    private static SDResources resources;
    #endregion
  }
}
