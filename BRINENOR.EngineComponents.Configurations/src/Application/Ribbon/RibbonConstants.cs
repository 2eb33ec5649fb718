/*
 * File names RibbonConfig looks up through PriorityManager. The .sd ribbon settings file is
 * decrypted with EncryptionEngine, and the plain one is read directly.
 */
namespace BRINENOR.EngineComponents.Configurations.Application.Ribbon {
  public static class RibbonConstants {

    public const string ObfuscatedRibbonSettingsFilename = @"RibbonSettings.sd";
    public const string ObfuscatedXmlNamespaceFilename = @"XmlNamespace.sd";
    public const string UnObfuscatedRibbonSettingsFilename = @"RibbonSettings";
    public const string UnObfuscatedXmlNamespaceFilename = @"XmlNamespace";
  }
}
