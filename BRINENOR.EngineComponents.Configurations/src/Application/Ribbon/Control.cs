/*
 * One ribbon override entry read from the settings XML. RibbonConfig matches it to a customUI
 * element by IdQ or Id, narrowed by Type when given. It then copies each non-empty value onto that
 * element's attributes. Ribbon limits the entry to one OfficeApplication.
 */
using System;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Application.Ribbon {
  public class Control {
    public string Id { get; set; }
    public string IdQ { get; set; }
    public string Label { get; set; }
    public string Ribbon { get; set; }
    public string Type { get; set; }
    public string Visible { get; set; }
    public string Enabled { get; set; }
    public string Size { get; set; }
    public string KeyTip { get; set; }
    public string ImageMso { get; set; }
    public string Image { get; set; }
    public string InsertAfterMso { get; set; }
    public string InsertBeforeMso { get; set; }
    public string InsertAfterQ { get; set; }
    public string InsertBeforeQ { get; set; }
    public string Namespace { get; set; }
  }
}
