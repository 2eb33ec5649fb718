/*
 * Defines the XML shape of a localization file: a Localization root whose Items element holds
 * KeyValue entries, each carrying a Key and a Value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRINENOR.Updater.CommonLibrary.Resources
{
  [XmlRoot("Localization")]
  public class SDResourceContainer
  {
    public SDResourceContainer() { }

    [XmlArray("Items")]
    [XmlArrayItem("KeyValue", typeof(SDResourceItem))]
    public List<SDResourceItem> Items { get; set; } 
  }

  [XmlRoot("KeyValue")]
  public class SDResourceItem
  {
    public SDResourceItem() { }

    public string Key { get; set; }

    public string Value { get; set; } 
  }
}
