/*
 * XML-serializable holder for one namespace string under an XmlNamespace root element.
 */
using System;
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Application.Ribbon {
  [Serializable]
  [XmlRoot("XmlNamespace")]
  public class XmlNamespace {
    public string Namespace { get; set; }
  }
}
