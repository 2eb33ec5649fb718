/*
 * Rewrites Office ribbon customUI XML according to per-application overrides. The constructor
 * loads the overrides once: from the encrypted settings file if PriorityManager finds one,
 * otherwise from the plain one. A load failure leaves them null, so later calls return the input
 * XML only reformatted. ApplyRibbonSettings parses the XML, and ApplySettingsToDocument picks the
 * namespace and filters the entries for the current OfficeApplication. EditXDocument then finds
 * each entry's element, and SetNodeProperties rewrites its attributes. The xmlNamespace field is
 * instance state set on every apply call and read by the editing methods, so all calls on one
 * instance share it.
 */
using NLog;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BRINENOR.EngineComponents.Configurations.Application.Ribbon {
  public class RibbonConfig {

    /// <summary>
    /// Id of the special entry whose Namespace selects the customUI namespace; the same text is the
    /// attribute written on the root.
    /// </summary>
    private const string XmlnsId = "xmlns";
    /// <summary>
    /// Default namespace, used when no xmlns entry exists or its Namespace is empty; the root's
    /// contextMenus child is looked up in it.
    /// </summary>
    private const string Xmlns2009Namespace = @"http://schemas.microsoft.com/office/2009/07/customui";

    private RibbonControls ribbonControls;
    private XNamespace xmlNamespace;
    private static Logger logger = LogManager.GetCurrentClassLogger();

    public OfficeApplication OfficeApplication { get; private set; }

    public RibbonConfig(OfficeApplication officeApp) {
      OfficeApplication = officeApp;
      ribbonControls = LoadRibbonSettings();
    }

    /// <summary>
    /// When isPath is true, ribbonFile is a path or URI to read; otherwise it is the XML text
    /// itself. Null or empty input returns null. A parse failure is logged and also yields null,
    /// because ApplySettingsToDocument returns null for a null document.
    /// </summary>
    public string ApplyRibbonSettings(string ribbonFile, bool isPath = false) {
      if (string.IsNullOrEmpty(ribbonFile)) return null;
      XDocument document = null;
      try {
        using (var reader = isPath
          ? XmlReader.Create(ribbonFile, CreateReaderSettings())
          : XmlReader.Create(new StringReader(ribbonFile), CreateReaderSettings())) {
          document = XDocument.Load(reader);
        }
      } catch (Exception e) {
        logger.LogExceptionTrace(e);
      }
      return ApplySettingsToDocument(document);
    }

    /// <summary>
    /// Load errors are not caught here and reach the caller; the caller's TextReader stays open,
    /// since CloseInput keeps its default of false.
    /// </summary>
    public string ApplyRibbonSettings(TextReader textReader) {
      if (textReader == null) return null;
      XDocument document;
      using (var reader = XmlReader.Create(textReader, CreateReaderSettings())) {
        document = XDocument.Load(reader);
      }
      return ApplySettingsToDocument(document);
    }

    /// <summary>
    /// Both overloads use these settings: DTDs are rejected, nothing external is resolved, and
    /// whitespace-only text is dropped. As a result, ToString re-indents the output instead of
    /// keeping the input layout.
    /// </summary>
    private static XmlReaderSettings CreateReaderSettings() {
      return new XmlReaderSettings {
        DtdProcessing = DtdProcessing.Prohibit,
        XmlResolver = null,
        IgnoreWhitespace = true
      };
    }

    private string ApplySettingsToDocument(XDocument document) {
      if (document == null) return null;
      // With no overrides loaded, or an empty list, the document is returned as parsed and the
      // namespace is left unchanged.
      if (ribbonControls == null || ribbonControls.Controls.Count == 0) return document.ToString();
      var xmlnsControl = ribbonControls.Controls.FirstOrDefault(c => XmlnsId.Equals(c.Id));
      // Example: an entry with Id "xmlns" and an empty Namespace, or no such entry, keeps the 2009
      // namespace; a non-empty Namespace replaces it for all element lookups below.
      xmlNamespace = (xmlnsControl == null)
        ? Xmlns2009Namespace
        : (string.IsNullOrEmpty(xmlnsControl.Namespace))
          ? Xmlns2009Namespace
          : xmlnsControl.Namespace;
      // Only an explicit xmlns entry triggers the rewrite, and EditRibbonByNamespace still returns
      // early when the chosen namespace equals the 2009 default.
      if (xmlnsControl != null) {
        EditRibbonByNamespace(document);
      }
      // An entry with no Ribbon applies to every application; otherwise Ribbon must equal the
      // OfficeApplication enum name exactly, case-sensitive.
      var controls = ribbonControls.Controls
        .Where(c => string.IsNullOrEmpty(c.Ribbon) || c.Ribbon.Equals(Enum.GetName(typeof(OfficeApplication), OfficeApplication)));
      // The filter is lazy, so Count() enumerates it once here and EditXDocument enumerates it
      // again.
      if (controls.Count() == 0) return document.ToString();
      EditXDocument(document, controls);
      return document.ToString();
    }

    /// <summary>
    /// Returns null when neither file is found, or when the chosen file fails to decrypt or
    /// deserialize. The plain file is tried only when the encrypted one is not found, not when it
    /// fails to load.
    /// </summary>
    private RibbonControls LoadRibbonSettings() {
      var configPath =
        PriorityManager
          .GetManager()
          .FindHighest(ShopperType.None, Ribbon.RibbonConstants.ObfuscatedRibbonSettingsFilename);
      if (!string.IsNullOrEmpty(configPath)) {
        var encryptionEngine = new EncryptionEngine();
        using (var stream = encryptionEngine.DecryptFileAsStream(configPath)) {
          try {
            return ObjectXMLSerializer<RibbonControls>.Load(stream);
          } catch (Exception e) {
            logger.LogExceptionTrace(e);
            return null;
          }
        }
      } else {
        // Try the deprecated/unobfuscated version:
        var deprecatedConfigPath =
          PriorityManager
            .GetManager()
            .FindHighest(ShopperType.None, Ribbon.RibbonConstants.UnObfuscatedRibbonSettingsFilename);
        if (string.IsNullOrEmpty(deprecatedConfigPath)) return null;
        try {
          return ObjectXMLSerializer<RibbonControls>.Load(deprecatedConfigPath);
        } catch (Exception e) {
          logger.LogExceptionTrace(e);
          return null;
        }
      }
    }

    /// <summary>
    /// Moves the document to the chosen namespace. It drops the root's contextMenus child, sets the
    /// root xmlns attribute, and renames every element, root included, to the same local name in
    /// the new namespace.
    /// </summary>
    private void EditRibbonByNamespace(XDocument document) {
      if (Xmlns2009Namespace.Equals(xmlNamespace.NamespaceName)) return;
      var oldNamespace = (XNamespace)Xmlns2009Namespace;
      var node = document.Root.Element(oldNamespace + "contextMenus");
      if (node != null) {
        node.Remove();
      }
      // The loop below also moves the root into this namespace, so the declaration and the root's
      // name agree when the document is written.
      document.Root.SetAttributeValue(XmlnsId, xmlNamespace.NamespaceName);
      foreach (var elem in document.Descendants()) {
        elem.Name = xmlNamespace + elem.Name.LocalName;
      }
    }

    /// <summary>
    /// Each entry updates only the first element in document order whose idQ, or else id, equals
    /// the trimmed key; later duplicates keep their attributes. Example: Id "TabHome" with Type
    /// "tab" matches only tab elements with id="TabHome", while without Type any element with that
    /// id matches.
    /// </summary>
    private void EditXDocument(XDocument document, IEnumerable<Control> controls) {
      XElement node;
      foreach (var control in controls) {
        // Entries whose keys are both empty or whitespace are skipped. When both keys are set, IdQ
        // wins and Id is ignored.
        if (string.IsNullOrEmpty(control.Id) && string.IsNullOrEmpty(control.IdQ)) continue;
        if (string.IsNullOrWhiteSpace(control.Id) && string.IsNullOrWhiteSpace(control.IdQ)) continue;
        node = null;
        var isIdQUsed = !string.IsNullOrEmpty(control.IdQ) && !string.IsNullOrWhiteSpace(control.IdQ);
        var usedId = isIdQUsed ? control.IdQ.Trim() : control.Id.Trim();
        if (!string.IsNullOrEmpty(control.Type)) {
          // Type is a local element name in the current namespace, and attribute values are
          // compared exactly, without trimming.
          node = document.Root.Descendants(xmlNamespace + control.Type.Trim()).Where(e =>
            usedId.Equals((isIdQUsed 
              ? e.Attribute("idQ") == null 
              : e.Attribute("id") == null) 
                ? null 
                : isIdQUsed 
                  ? e.Attribute("idQ").Value 
                  : e.Attribute("id").Value)).FirstOrDefault();
        } else {
          node = document.Root.Descendants().Where(e => 
            usedId.Equals((isIdQUsed 
              ? e.Attribute("idQ") == null 
              : e.Attribute("id") == null) 
                ? null 
                : isIdQUsed 
                  ? e.Attribute("idQ").Value 
                  : e.Attribute("id").Value)).FirstOrDefault();
        }
        if (node == null) {
          continue; // Control is not found in Ribbon document. Maybe wrong id or placed in different office app.
        }
        SetNodeProperties(node, control);
      }
    }

    /// <summary>
    /// Setting an attribute to null removes it, so each applied value also drops its get* callback
    /// attribute and the element keeps only the fixed value.
    /// </summary>
    private void SetNodeProperties(XElement node, Control control) {
      if (!string.IsNullOrEmpty(control.Label)) {
        node.SetAttributeValue("label", control.Label.Trim());
        node.SetAttributeValue("getLabel", null);
      }
      // Visible property is set only if it's "true" or "false"
      if (!string.IsNullOrEmpty(control.Visible) && !string.IsNullOrWhiteSpace(control.Visible)) {
        // Example: " TRUE " becomes "true" and is written. "yes" is ignored, so the existing
        // visible and getVisible stay.
        var visibleValue = control.Visible.Trim().ToLowerInvariant();
        if (visibleValue.Equals("true") || visibleValue.Equals("false")) {
          node.SetAttributeValue("visible", visibleValue);
          node.SetAttributeValue("getVisible", null);
        }
      }
      // Enables property is set only if it's "true" or "false"
      if (!string.IsNullOrEmpty(control.Enabled) && !string.IsNullOrWhiteSpace(control.Enabled)) {
        var enableValue = control.Enabled.Trim().ToLowerInvariant();
        if (enableValue.Equals("true") || enableValue.Equals("false")) {
          node.SetAttributeValue("enabled", enableValue);
          node.SetAttributeValue("getEnabled", null);
        }
      }
      if (!string.IsNullOrEmpty(control.Size)) {
        node.SetAttributeValue("size", control.Size.Trim());
        node.SetAttributeValue("getSize", null);
      }
      if (!string.IsNullOrEmpty(control.KeyTip)) {
        node.SetAttributeValue("keytip", control.KeyTip.Trim());
        node.SetAttributeValue("getKeytip", null);
      }
      // ImageMso takes precedence: when both are set, Image is ignored and any existing image
      // attribute is removed. Size and KeyTip above are only trimmed, never checked.
      if (!string.IsNullOrEmpty(control.ImageMso)) {
        node.SetAttributeValue("imageMso", control.ImageMso.Trim());
        node.SetAttributeValue("image", null);
        node.SetAttributeValue("getImage", null);
      } else if (!string.IsNullOrEmpty(control.Image)) {
        node.SetAttributeValue("image", control.Image.Trim());
        node.SetAttributeValue("imageMso", null);
        node.SetAttributeValue("getImage", null);
      }
      // Insert positions are only added or replaced, never removed. For example, setting
      // InsertBeforeMso leaves an older insertAfterMso in place.
      if (!string.IsNullOrEmpty(control.InsertAfterMso)) {
        node.SetAttributeValue("insertAfterMso", control.InsertAfterMso.Trim());
      }
      if (!string.IsNullOrEmpty(control.InsertBeforeMso)) {
        node.SetAttributeValue("insertBeforeMso", control.InsertBeforeMso.Trim());
      }
      if (!string.IsNullOrEmpty(control.InsertAfterQ)) {
        node.SetAttributeValue("insertAfterQ", control.InsertAfterQ.Trim());
      }
      if (!string.IsNullOrEmpty(control.InsertBeforeQ)) {
        node.SetAttributeValue("insertBeforeQ", control.InsertBeforeQ.Trim());
      }
    }
  }
}
