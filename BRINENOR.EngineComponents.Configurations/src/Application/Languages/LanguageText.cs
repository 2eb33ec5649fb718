using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Application.Languages
{
    /// <summary>
    /// Represents a LanguageText
    /// </summary>
    public class LanguageText
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets the Key Property
        /// </summary>
        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>
        /// Gets and sets the Value Property
        /// </summary>
        [XmlAttribute]
        public string Value { get; set; }
        #endregion
    }
}
