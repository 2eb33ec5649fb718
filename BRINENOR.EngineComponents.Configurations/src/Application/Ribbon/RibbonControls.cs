/*
 * Root of the ribbon settings XML: each repeated Control element becomes one entry of Controls.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Application.Ribbon {
  [XmlRoot("RibbonControls")]
  public class RibbonControls {
    [XmlElement("Control")]
    public List<Control> Controls { get; set; }
  }
}
