/*
 * Holds a folder name together with a flag that switches it on or off.
 */
namespace BRINENOR.Updater.CommonLibrary.Product
{
  public class SpecialFoldersFilter
  {
    public string FolderName { get; set; }
    public bool Enabled { get; set; }
  }
}
