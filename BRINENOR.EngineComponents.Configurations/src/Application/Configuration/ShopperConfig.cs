/*
 * Holds a flat set of optional settings that System.Xml.Serialization reads from and writes to
 * XML, one element per setting. Each nullable bool or int setting is paired with a string
 * property. The typed property is hidden from the serializer, and its string twin carries the
 * element: it turns null into an absent element and parses text back with bool.Parse or int.Parse.
 * Plain string settings, and two nullable bools in the Merge group, are handled by the serializer
 * directly with no twin. Both members of a pair reach one private field, so a write through either
 * is seen at once through the other.
 */
using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.Configurations.Application.Configuration
{
    /// <summary>
    /// Has only the implicit public parameterless constructor, which XmlSerializer needs to create
    /// an instance before filling it. Every setting therefore starts null, and any setting whose
    /// element is missing from the input stays null after reading, so null is what a caller sees
    /// for a setting the XML did not mention.
    /// </summary>
    public class ShopperConfig
    {
        #region Constants

        /// <summary>
        /// Each constant's value equals the XML element name of one setting below, which for every
        /// property here is also the typed property's own name. The XmlElement attributes repeat
        /// these names as literals instead of using the constants, so editing a constant changes no
        /// XML, and an attribute and its constant have to be kept equal by hand.
        /// </summary>
        public const string AlwaysEnableImageMetadataBool = "AlwaysEnableImageMetadata";
        public const string AlwaysKeepLinkToMasterContentSourceBool = "AlwaysKeepLinkToMasterContentSource";
        public const string AlwaysKeepSourceFormattingBool = "AlwaysKeepSourceFormatting";
        public const string AlwaysLinkContentBool = "AlwaysLinkContent";
        public const string AutoCropBool = "AutoCrop";
        public const string AutoDeleteBlankSlidesBool = "AutoDeleteBlankSlides";
        /// <summary>
        /// These three constants and the four Merge path constants name settings kept as plain
        /// strings, which reach the caller exactly as read from XML with no parsing or checking in
        /// this class.
        /// </summary>
        public const string BrowseForPictureDefaultDirString = "BrowseForPictureDefaultDir";
        public const string DefaultImageRepositoryString = "DefaultImageRepository";
        public const string DefaultRepositoryString = "DefaultRepository";
        /// <summary>
        /// Int constants such as this one name settings parsed with int.Parse; no unit in the name
        /// is applied anywhere in this class, so the stored number is exactly the text read, e.g.
        /// 15 stays 15.
        /// </summary>
        public const string DirectoryExistsTimeoutSecondsInt = "DirectoryExistsTimeoutSeconds";
        public const string EnableImageXMPBool = "EnableImageXMP";
        public const string EnableLinkedContentBool = "EnableLinkedContent";
        public const string EnablePasteSourceFormattingBool = "EnablePasteSourceFormatting";
        public const string EnableTagSearchContentControlBool = "EnableTagSearchContentControl";
        public const string EnableTagSearchFieldBool = "EnableTagSearchField";
        public const string EnableTagSearchInlineShapeBool = "EnableTagSearchInlineShape";
        public const string EnableTagSearchShapeBool = "EnableTagSearchShape";
        public const string EnableWindowSelectionChangeBool = "EnableWindowSelectionChange";
        public const string ImageInsertTypeLinkedBool = "ImageInsertTypeLinked";
        public const string ImageToolsRoundCornersSizeInt = "ImageToolsRoundCornersSize";
        /// <summary>
        /// Despite the String ending, this constant and the next name settings stored as bool? and
        /// read with bool.Parse, so their XML text must be True or False in some letter case.
        /// </summary>
        public const string ImageToolsRoundCornersVisibleString = "ImageToolsRoundCornersVisible";
        public const string ImageToolsVisibleString = "ImageToolsVisible";
        public const string KeepSourceFormattingsDefaultBool = "KeepSourceFormattingsDefault";
        public const string LinkedContentDefaultBool = "LinkedContentDefault";
        public const string MaxPreviewItemsInt = "MaxPreviewItems";
        public const string MaxSearchTabsInt = "MaxSearchTabs";
        public const string MergeExcelClientContentPathString = "MergeExcelClientContentPath";
        public const string MergeExcelDataDefaultPathString = "MergeExcelDataDefaultPath";
        public const string MergeExcelEnableBool = "MergeExcelEnable";
        public const string MergeExcelRelationsFullPathString = "MergeExcelRelationsFullPath";
        public const string MergeLookupPathString = "MergeLookupPath";
        public const string MergeRememberUserPathExcelDataBool = "MergeRememberUserPathExcelData";
        public const string MultipageEnabledBool = "MultipageEnabled";
        public const string OpenPresentationTimeoutMilisecondsInt = "OpenPresentationTimeoutMiliseconds";
        public const string PreviewQualiyInt = "PreviewQualiy";
        public const string SearchAdvancedOptionsHideBool = "SearchAdvancedOptionsHide";
        public const string SearchInTagDisableBool = "SearchInTagDisable";
        public const string SearchMatchCaseHideBool = "SearchMatchCaseHide";
        public const string ShowKeepSourceFormattingsBool = "ShowKeepSourceFormattings";
        public const string ShowMetatagsOnItemListBool = "ShowMetatagsOnItemList";
        public const string ShowZoomBarControlBool = "ShowZoomBarControl";
        public const string TabTextMaxCharsInt = "TabTextMaxChars";
        public const string ThumbnailReadableSizeInt = "ThumbnailReadableSize";
        public const string ZoomMaxInt = "ZoomMax";
        public const string ZoomMinInt = "ZoomMin";

        #endregion

        #region Declarations

        /// <summary>
        /// Backing fields, one per setting and in the same order as the constants. For every bool?
        /// and int? setting except the two Merge flags, the typed property and its text twin both
        /// reach the field, so a value assigned through either is what the other returns.
        /// </summary>
        private bool? _AlwaysEnableImageMetadata;
        private bool? _AlwaysKeepLinkToMasterContentSource;
        private bool? _AlwaysKeepSourceFormatting;
        private bool? _AlwaysLinkContent;
        private bool? _AutoCrop;
        private bool? _AutoDeleteBlankSlides;
        /// <summary>
        /// String fields keep null and empty apart: a missing element leaves null, while an empty
        /// element such as &lt;DefaultRepository /&gt; deserializes to an empty string.
        /// </summary>
        private string _BrowseForPictureDefaultDir;
        private string _DefaultImageRepository;
        private string _DefaultRepository;
        /// <summary>
        /// Nullable ints hold any Int32 value, including zero and negatives; nothing in this class
        /// bounds them, so a timeout of 0 or -1 read from XML is stored as is.
        /// </summary>
        private int? _DirectoryExistsTimeoutSeconds;
        private bool? _EnableImageXMP;
        private bool? _EnableLinkedContent;
        private bool? _EnablePasteSourceFormatting;
        private bool? _EnableTagSearchContentControl;
        private bool? _EnableTagSearchField;
        private bool? _EnableTagSearchInlineShape;
        private bool? _EnableTagSearchShape;
        private bool? _EnableWindowSelectionChange;
        private bool? _ImageInsertTypeLinked;
        private int? _ImageToolsRoundCornersSize;
        private bool? _ImageToolsRoundCornersVisible;
        private bool? _ImageToolsVisible;
        private bool? _KeepSourceFormattingsDefault;
        private bool? _LinkedContentDefault;
        private int? _MaxPreviewItems;
        private int? _MaxSearchTabs;
        private string _MergeExcelClientContentPath;
        private string _MergeExcelDataDefaultPath;
        private bool? _MergeExcelEnable;
        private string _MergeExcelRelationsFullPath;
        private string _MergeLookupPath;
        private bool? _MergeRememberUserPathExcelData;
        private bool? _MultipageEnabled;
        private int? _OpenPresentationTimeoutMiliseconds;
        private int? _PreviewQualiy;
        private bool? _SearchAdvancedOptionsHide;
        private bool? _SearchInTagDisable;
        private bool? _SearchMatchCaseHide;
        private bool? _ShowKeepSourceFormattings;
        private bool? _ShowMetatagsOnItemList;
        private bool? _ShowZoomBarControl;
        private int? _TabTextMaxChars;
        private int? _ThumbnailReadableSize;
        private int? _ZoomMax;
        private int? _ZoomMin;

        #endregion

        #region Properties

        #region AlwaysEnableImageMetadata
        /// <summary>
        /// Hidden from the serializer because the text twin below claims the same element name;
        /// without XmlIgnore the serializer would find two members mapped to
        /// AlwaysEnableImageMetadata and throw when building its mapping for this class.
        /// </summary>
        [XmlIgnore]
        public bool? AlwaysEnableImageMetadata
        {
            get { return this._AlwaysEnableImageMetadata; }
            set { this._AlwaysEnableImageMetadata = value; }
        }

        /// <summary>
        /// Serialized form of the typed flag above, and the pattern every AsText property follows:
        /// reading gives null or the bool's ToString text, and writing maps null or an empty string
        /// to null and anything else through bool.Parse. Because the getter returns null when
        /// unset, XmlSerializer leaves the element out of the output instead of writing an empty
        /// one.
        /// </summary>
        [XmlElement("AlwaysEnableImageMetadata")]
        public string AlwaysEnableImageMetadataAsText
        {
          get
          {
              // Worked example: a value of true becomes the text True with a capital T, false
              // becomes False, and null returns null so no element is emitted.
              return this.AlwaysEnableImageMetadata == null ? null : this.AlwaysEnableImageMetadata.ToString();
          }
          set
          {
              // Accepts True or False in any letter case, with surrounding spaces allowed, so an
              // element holding " true " reads as true. Text such as 1, 0 or yes is not empty and
              // fails in bool.Parse with a FormatException, which ends the whole Deserialize call
              // rather than skipping this one setting.
              this.AlwaysEnableImageMetadata = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //AlwaysEnableImageMetadata

        #region AlwaysKeepLinkToMasterContentSource
        [XmlIgnore]
        public bool? AlwaysKeepLinkToMasterContentSource
        {
            get { return this._AlwaysKeepLinkToMasterContentSource; }
            set { this._AlwaysKeepLinkToMasterContentSource = value; }
        }

        /// <summary>
        /// The element name is fixed by this attribute, not by the property's own name, so the text
        /// property can be renamed without changing the XML; changing the attribute string would
        /// leave files written under the old name unread for this setting.
        /// </summary>
        [XmlElement("AlwaysKeepLinkToMasterContentSource")]
        public string AlwaysKeepLinkToMasterContentSourceyAsText
        {
          get
          {
              return this.AlwaysKeepLinkToMasterContentSource == null ? null : this.AlwaysKeepLinkToMasterContentSource.ToString();
          }
          set
          {
              // An element holding FALSE parses to false, and the typed property above reports it
              // straight away since both properties go through the same field.
              this.AlwaysKeepLinkToMasterContentSource = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //AlwaysKeepLinkToMasterContentSource

        #region AlwaysKeepSourceFormatting
        [XmlIgnore]
        public bool? AlwaysKeepSourceFormatting
        {
            get { return this._AlwaysKeepSourceFormatting; }
            set { this._AlwaysKeepSourceFormatting = value; }
        }

        [XmlElement("AlwaysKeepSourceFormatting")]
        public string AlwaysKeepSourceFormattingAsText
        {
          get
          {
              return this.AlwaysKeepSourceFormatting == null ? null : this.AlwaysKeepSourceFormatting.ToString();
          }
          set
          {
              // Assigning null or an empty string clears the setting back to unset rather than to
              // false, so a file with <AlwaysKeepSourceFormatting></AlwaysKeepSourceFormatting>
              // ends up in the same state as one without the element.
              this.AlwaysKeepSourceFormatting = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //AlwaysKeepSourceFormatting

        #region AlwaysLinkContent
        [XmlIgnore]
        public bool? AlwaysLinkContent
        {
            get { return this._AlwaysLinkContent; }
            set { this._AlwaysLinkContent = value; }
        }

        [XmlElement("AlwaysLinkContent")]
        public string AlwaysLinkContentAsText
        {
          get
          {
              return this.AlwaysLinkContent == null ? null : this.AlwaysLinkContent.ToString();
          }
          set
          {
              // bool.Parse does not depend on the current culture, so the same file reads the same
              // on any machine; the int settings below parse with the current culture instead.
              this.AlwaysLinkContent = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //AlwaysLinkContent

        #region AutoCrop
        [XmlIgnore]
        public bool? AutoCrop
        {
            get { return this._AutoCrop; }
            set { this._AutoCrop = value; }
        }

        [XmlElement("AutoCrop")]
        public string AutoCropAsText
        {
          get
          {
              return this.AutoCrop == null ? null : this.AutoCrop.ToString();
          }
          set
          {
              // On a round trip a stored false is written as False and read back as false, so
              // saving and reloading keeps the value; only null makes the element disappear.
              this.AutoCrop = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //AutoCrop

        #region AutoDeleteBlankSlides
        [XmlIgnore]
        public bool? AutoDeleteBlankSlides
        {
            get { return this._AutoDeleteBlankSlides; }
            set { this._AutoDeleteBlankSlides = value; }
        }

        [XmlElement("AutoDeleteBlankSlides")]
        public string AutoDeleteBlankSlidesAsText
        {
          get
          {
              return this.AutoDeleteBlankSlides == null ? null : this.AutoDeleteBlankSlides.ToString();
          }
          set
          {
              this.AutoDeleteBlankSlides = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //AutoDeleteBlankSlides

        #region BrowseForPictureDefaultDir
        /// <summary>
        /// Plain string settings have no XmlIgnore or text twin: the serializer writes the element
        /// under the property's name when the value is non-null and omits it when null. Any text,
        /// including a path that does not exist, is accepted without checks here.
        /// </summary>
        public string BrowseForPictureDefaultDir
        {
            get { return this._BrowseForPictureDefaultDir; }
            set { this._BrowseForPictureDefaultDir = value; }
        }
        #endregion //BrowseForPictureDefaultDir

        #region DefaultImageRepository
        public string DefaultImageRepository
        {
            get { return this._DefaultImageRepository; }
            set { this._DefaultImageRepository = value; }
        }
        #endregion //DefaultImageRepository

        #region DefaultRepository
        public string DefaultRepository
        {
            get { return this._DefaultRepository; }
            set { this._DefaultRepository = value; }
        }
        #endregion //DefaultRepository

        #region DirectoryExistsTimeoutSeconds
        /// <summary>
        /// Typed int setting hidden from the serializer for the same reason as the flags; the text
        /// twin below carries the element.
        /// </summary>
        [XmlIgnore]
        public int? DirectoryExistsTimeoutSeconds
        {
            get { return this._DirectoryExistsTimeoutSeconds; }
            set { this._DirectoryExistsTimeoutSeconds = value; }
        }

        [XmlElement("DirectoryExistsTimeoutSeconds")]
        public string DirectoryExistsTimeoutSecondsAsText
        {
          get
          {
              // Formats with the current culture: 30 becomes the text 30, and -5 becomes -5 under
              // a culture whose negative sign is a hyphen.
              return this.DirectoryExistsTimeoutSeconds == null ? null : this.DirectoryExistsTimeoutSeconds.ToString();
          }
          set
          {
              // int.Parse accepts surrounding spaces and a leading sign, so " 30 " and +30 both
              // give 30; 1,000 or 2.5 throw FormatException, and 3000000000 is past Int32.MaxValue
              // and throws OverflowException. Either exception ends deserialization.
              this.DirectoryExistsTimeoutSeconds = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //DirectoryExistsTimeoutSeconds

        #region EnableImageXMP
        [XmlIgnore]
        public bool? EnableImageXMP
        {
            get { return this._EnableImageXMP; }
            // Each setter in this class only assigns its field; no validation or change
            // notification runs, so assignments made after loading take effect in the XML only
            // when the object is serialized again.
            set { this._EnableImageXMP = value; }
        }

        [XmlElement("EnableImageXMP")]
        public string EnableImageXMPAsText
        {
          get
          {
              return this.EnableImageXMP == null ? null : this.EnableImageXMP.ToString();
          }
          set
          {
              this.EnableImageXMP = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableImageXMP

        #region EnableLinkedContent
        [XmlIgnore]
        public bool? EnableLinkedContent
        {
            get { return this._EnableLinkedContent; }
            set { this._EnableLinkedContent = value; }
        }

        [XmlElement("EnableLinkedContent")]
        public string EnableLinkedContentAsText
        {
          get
          {
              return this.EnableLinkedContent == null ? null : this.EnableLinkedContent.ToString();
          }
          set
          {
              // This flag and LinkedContentDefault are parsed independently and nothing here makes
              // one depend on the other, so a file may set this to False while the default is
              // True.
              this.EnableLinkedContent = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableLinkedContent

        #region EnablePasteSourceFormatting
        [XmlIgnore]
        public bool? EnablePasteSourceFormatting
        {
            get { return this._EnablePasteSourceFormatting; }
            set { this._EnablePasteSourceFormatting = value; }
        }

        [XmlElement("EnablePasteSourceFormatting")]
        public string EnablePasteSourceFormattingAsText
        {
          get
          {
              return this.EnablePasteSourceFormatting == null ? null : this.EnablePasteSourceFormatting.ToString();
          }
          set
          {
              this.EnablePasteSourceFormatting = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnablePasteSourceFormatting

        #region EnableTagSearchContentControl
        /// <summary>
        /// The four EnableTagSearch flags are separate elements, each with its own pair of
        /// properties; a file may carry any subset, and each missing one stays null on its own.
        /// </summary>
        [XmlIgnore]
        public bool? EnableTagSearchContentControl
        {
            get { return this._EnableTagSearchContentControl; }
            set { this._EnableTagSearchContentControl = value; }
        }

        [XmlElement("EnableTagSearchContentControl")]
        public string EnableTagSearchContentControlAsText
        {
          get
          {
              return this.EnableTagSearchContentControl == null ? null : this.EnableTagSearchContentControl.ToString();
          }
          set
          {
              this.EnableTagSearchContentControl = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableTagSearchContentControl

        #region EnableTagSearchField
        [XmlIgnore]
        public bool? EnableTagSearchField
        {
            get { return this._EnableTagSearchField; }
            set { this._EnableTagSearchField = value; }
        }

        [XmlElement("EnableTagSearchField")]
        public string EnableTagSearchFieldAsText
        {
          get
          {
              return this.EnableTagSearchField == null ? null : this.EnableTagSearchField.ToString();
          }
          set
          {
              this.EnableTagSearchField = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableTagSearchField

        #region EnableTagSearchInlineShape
        [XmlIgnore]
        public bool? EnableTagSearchInlineShape
        {
            get { return this._EnableTagSearchInlineShape; }
            set { this._EnableTagSearchInlineShape = value; }
        }

        [XmlElement("EnableTagSearchInlineShape")]
        public string EnableTagSearchInlineShapeAsText
        {
          get
          {
              return this.EnableTagSearchInlineShape == null ? null : this.EnableTagSearchInlineShape.ToString();
          }
          set
          {
              this.EnableTagSearchInlineShape = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableTagSearchInlineShape

        #region EnableTagSearchShape
        [XmlIgnore]
        public bool? EnableTagSearchShape
        {
            get { return this._EnableTagSearchShape; }
            set { this._EnableTagSearchShape = value; }
        }

        [XmlElement("EnableTagSearchShape")]
        public string EnableTagSearchShapeAsText
        {
          get
          {
              return this.EnableTagSearchShape == null ? null : this.EnableTagSearchShape.ToString();
          }
          set
          {
              this.EnableTagSearchShape = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableTagSearchShape

        #region EnableWindowSelectionChange
        [XmlIgnore]
        public bool? EnableWindowSelectionChange
        {
            get { return this._EnableWindowSelectionChange; }
            set { this._EnableWindowSelectionChange = value; }
        }

        [XmlElement("EnableWindowSelectionChange")]
        public string EnableWindowSelectionChangeAsText
        {
          get
          {
              return this.EnableWindowSelectionChange == null ? null : this.EnableWindowSelectionChange.ToString();
          }
          set
          {
              this.EnableWindowSelectionChange = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //EnableWindowSelectionChange

        #region ImageInsertTypeLinked
        [XmlIgnore]
        public bool? ImageInsertTypeLinked
        {
            get { return this._ImageInsertTypeLinked; }
            set { this._ImageInsertTypeLinked = value; }
        }

        [XmlElement("ImageInsertTypeLinked")]
        public string ImageInsertTypeLinkedAsText
        {
          get
          {
              return this.ImageInsertTypeLinked == null ? null : this.ImageInsertTypeLinked.ToString();
          }
          set
          {
              this.ImageInsertTypeLinked = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //ImageInsertTypeLinked

        #region ImageToolsRoundCornersSize
        [XmlIgnore]
        public int? ImageToolsRoundCornersSize
        {
            get { return this._ImageToolsRoundCornersSize; }
            set { this._ImageToolsRoundCornersSize = value; }
        }

        [XmlElement("ImageToolsRoundCornersSize")]
        public string ImageToolsRoundCornersSizeAsText
        {
          get
          {
              return this.ImageToolsRoundCornersSize == null ? null : this.ImageToolsRoundCornersSize.ToString();
          }
          set
          {
              // Decimal text such as 8.0 is rejected even though it names a whole number, because
              // int.Parse with its default style allows no decimal point.
              this.ImageToolsRoundCornersSize = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //ImageToolsRoundCornersSize

        #region ImageToolsRoundCornersVisible
        [XmlIgnore]
        public bool? ImageToolsRoundCornersVisible
        {
            get { return this._ImageToolsRoundCornersVisible; }
            set { this._ImageToolsRoundCornersVisible = value; }
        }

        [XmlElement("ImageToolsRoundCornersVisible")]
        public string ImageToolsRoundCornersVisibleAsText
        {
          get
          {
              return this.ImageToolsRoundCornersVisible == null ? null : this.ImageToolsRoundCornersVisible.ToString();
          }
          set
          {
              this.ImageToolsRoundCornersVisible = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //ImageToolsRoundCornersVisible

        #region ImageToolsVisible
        [XmlIgnore]
        public bool? ImageToolsVisible
        {
            get { return this._ImageToolsVisible; }
            set { this._ImageToolsVisible = value; }
        }

        [XmlElement("ImageToolsVisible")]
        public string ImageToolsVisibleAsText
        {
          get
          {
              return this.ImageToolsVisible == null ? null : this.ImageToolsVisible.ToString();
          }
          set
          {
              this.ImageToolsVisible = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //ImageToolsVisible

        #region KeepSourceFormattingsDefault
        [XmlIgnore]
        public bool? KeepSourceFormattingsDefault
        {
            get { return this._KeepSourceFormattingsDefault; }
            set { this._KeepSourceFormattingsDefault = value; }
        }

        [XmlElement("KeepSourceFormattingsDefault")]
        public string KeepSourceFormattingsDefaultAsText
        {
          get
          {
              return this.KeepSourceFormattingsDefault == null ? null : this.KeepSourceFormattingsDefault.ToString();
          }
          set
          {
              this.KeepSourceFormattingsDefault = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //KeepSourceFormattingsDefault

        #region LinkedContentDefault
        [XmlIgnore]
        public bool? LinkedContentDefault
        {
            get { return this._LinkedContentDefault; }
            set { this._LinkedContentDefault = value; }
        }

        [XmlElement("LinkedContentDefault")]
        public string LinkedContentDefaultAsText
        {
          get
          {
              return this.LinkedContentDefault == null ? null : this.LinkedContentDefault.ToString();
          }
          set
          {
              this.LinkedContentDefault = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //LinkedContentDefault

        #region MaxPreviewItems
        [XmlIgnore]
        public int? MaxPreviewItems
        {
            get { return this._MaxPreviewItems; }
            set { this._MaxPreviewItems = value; }
        }

        [XmlElement("MaxPreviewItems")]
        public string MaxPreviewItemsAsText
        {
          get
          {
              // A value of 0 is not null, so it is written as
              // <MaxPreviewItems>0</MaxPreviewItems>; only null drops the element.
              return this.MaxPreviewItems == null ? null : this.MaxPreviewItems.ToString();
          }
          set
          {
              this.MaxPreviewItems = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //MaxPreviewItems

        #region MaxSearchTabs
        [XmlIgnore]
        public int? MaxSearchTabs
        {
            get { return this._MaxSearchTabs; }
            set { this._MaxSearchTabs = value; }
        }

        [XmlElement("MaxSearchTabs")]
        public string MaxSearchTabsAsText
        {
          get
          {
              return this.MaxSearchTabs == null ? null : this.MaxSearchTabs.ToString();
          }
          set
          {
              // Leading zeros are accepted, so 007 reads as 7 and is written back as 7 on the next
              // save.
              this.MaxSearchTabs = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //MaxSearchTabs

        #region MergeExcelClientContentPath
        /// <summary>
        /// The Merge path settings are plain strings like the repository paths above; this class
        /// neither joins nor checks them, so relative and absolute paths both pass through
        /// unchanged.
        /// </summary>
        public string MergeExcelClientContentPath
        {
            get { return this._MergeExcelClientContentPath; }
            set { this._MergeExcelClientContentPath = value; }
        }
        #endregion //MergeExcelClientContentPath

        #region MergeExcelDataDefaultPath
        public string MergeExcelDataDefaultPath
        {
            get { return this._MergeExcelDataDefaultPath; }
            set { this._MergeExcelDataDefaultPath = value; }
        }
        #endregion //MergeExcelDataDefaultPath

        #region MergeExcelEnable
        /// <summary>
        /// Unlike the other flags, this nullable bool has no XmlIgnore or text twin, so the
        /// serializer reads and writes it itself: the empty-text-to-null rule of the AsText setters
        /// does not apply, a set value is written as lowercase true or false, and 1 or 0 are also
        /// read as booleans.
        /// </summary>
        public bool? MergeExcelEnable
        {
            get { return this._MergeExcelEnable; }
            set { this._MergeExcelEnable = value; }
        }
        #endregion //MergeExcelEnable

        #region MergeExcelRelationsFullPath
        public string MergeExcelRelationsFullPath
        {
            get { return this._MergeExcelRelationsFullPath; }
            set { this._MergeExcelRelationsFullPath = value; }
        }
        #endregion //MergeExcelRelationsFullPath

        #region MergeLookupPath
        public string MergeLookupPath
        {
            get { return this._MergeLookupPath; }
            set { this._MergeLookupPath = value; }
        }
        #endregion //MergeLookupPath

        #region MergeRememberUserPathExcelData
        /// <summary>
        /// Handled directly by the serializer like MergeExcelEnable, so the same lowercase boolean
        /// text and the same reading rules apply.
        /// </summary>
        public bool? MergeRememberUserPathExcelData
        {
            get { return this._MergeRememberUserPathExcelData; }
            set { this._MergeRememberUserPathExcelData = value; }
        }
        #endregion //MergeRememberUserPathExcelData

        #region MultipageEnabled
        [XmlIgnore]
        public bool? MultipageEnabled
        {
            get { return this._MultipageEnabled; }
            set { this._MultipageEnabled = value; }
        }

        [XmlElement("MultipageEnabled")]
        public string MultipageEnabledAsText
        {
          get
          {
              return this.MultipageEnabled == null ? null : this.MultipageEnabled.ToString();
          }
          set
          {
              this.MultipageEnabled = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //MultipageEnabled

        #region OpenPresentationTimeoutMiliseconds
        [XmlIgnore]
        public int? OpenPresentationTimeoutMiliseconds
        {
            get { return this._OpenPresentationTimeoutMiliseconds; }
            set { this._OpenPresentationTimeoutMiliseconds = value; }
        }

        [XmlElement("OpenPresentationTimeoutMiliseconds")]
        public string OpenPresentationTimeoutMilisecondsAsText
        {
          get
          {
              return this.OpenPresentationTimeoutMiliseconds == null ? null : this.OpenPresentationTimeoutMiliseconds.ToString();
          }
          set
          {
              this.OpenPresentationTimeoutMiliseconds = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //OpenPresentationTimeoutMiliseconds

        #region PreviewQualiy
        /// <summary>
        /// Any int is kept as read; nothing clamps it here, so 150 or -1 are stored unchanged.
        /// </summary>
        [XmlIgnore]
        public int? PreviewQualiy
        {
            get { return this._PreviewQualiy; }
            set { this._PreviewQualiy = value; }
        }

        [XmlElement("PreviewQualiy")]
        public string PreviewQualiyAsText
        {
          get
          {
              return this.PreviewQualiy == null ? null : this.PreviewQualiy.ToString();
          }
          set
          {
              this.PreviewQualiy = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //PreviewQualiy

        #region SearchAdvancedOptionsHide
        /// <summary>
        /// SearchAdvancedOptionsHide, SearchInTagDisable and SearchMatchCaseHide are independent
        /// elements; each follows the flag pattern and none is derived from another.
        /// </summary>
        [XmlIgnore]
        public bool? SearchAdvancedOptionsHide
        {
            get { return this._SearchAdvancedOptionsHide; }
            set { this._SearchAdvancedOptionsHide = value; }
        }

        [XmlElement("SearchAdvancedOptionsHide")]
        public string SearchAdvancedOptionsHideAsText
        {
          get
          {
              return this.SearchAdvancedOptionsHide == null ? null : this.SearchAdvancedOptionsHide.ToString();
          }
          set
          {
              this.SearchAdvancedOptionsHide = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //SearchAdvancedOptionsHide

        #region SearchInTagDisable
        [XmlIgnore]
        public bool? SearchInTagDisable
        {
            get { return this._SearchInTagDisable; }
            set { this._SearchInTagDisable = value; }
        }

        [XmlElement("SearchInTagDisable")]
        public string SearchInTagDisableAsText
        {
          get
          {
              return this.SearchInTagDisable == null ? null : this.SearchInTagDisable.ToString();
          }
          set
          {
              this.SearchInTagDisable = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //SearchInTagDisable

        #region SearchMatchCaseHide
        [XmlIgnore]
        public bool? SearchMatchCaseHide
        {
            get { return this._SearchMatchCaseHide; }
            set { this._SearchMatchCaseHide = value; }
        }

        [XmlElement("SearchMatchCaseHide")]
        public string SearchMatchCaseHideAsText
        {
          get
          {
              return this.SearchMatchCaseHide == null ? null : this.SearchMatchCaseHide.ToString();
          }
          set
          {
              this.SearchMatchCaseHide = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //SearchMatchCaseHide

        #region ShowKeepSourceFormattings
        [XmlIgnore]
        public bool? ShowKeepSourceFormattings
        {
            get { return this._ShowKeepSourceFormattings; }
            set { this._ShowKeepSourceFormattings = value; }
        }

        [XmlElement("ShowKeepSourceFormattings")]
        public string ShowKeepSourceFormattingsAsText
        {
          get
          {
              return this.ShowKeepSourceFormattings == null ? null : this.ShowKeepSourceFormattings.ToString();
          }
          set
          {
              this.ShowKeepSourceFormattings = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //ShowKeepSourceFormattings

        #region ShowMetatagsOnItemList
        [XmlIgnore]
        public bool? ShowMetatagsOnItemList
        {
            get { return this._ShowMetatagsOnItemList; }
            set { this._ShowMetatagsOnItemList = value; }
        }

        [XmlElement("ShowMetatagsOnItemList")]
        public string ShowMetatagsOnItemListAsText
        {
          get
          {
              return this.ShowMetatagsOnItemList == null ? null : this.ShowMetatagsOnItemList.ToString();
          }
          set
          {
              this.ShowMetatagsOnItemList = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //ShowMetatagsOnItemList

        #region ShowZoomBarControl
        [XmlIgnore]
        public bool? ShowZoomBarControl
        {
            get { return this._ShowZoomBarControl; }
            set { this._ShowZoomBarControl = value; }
        }

        [XmlElement("ShowZoomBarControl")]
        public string ShowZoomBarControlAsText
        {
          get
          {
              return this.ShowZoomBarControl == null ? null : this.ShowZoomBarControl.ToString();
          }
          set
          {
              this.ShowZoomBarControl = string.IsNullOrEmpty(value) ? (bool?) null : bool.Parse(value);
          }
        }
        #endregion //ShowZoomBarControl

        #region TabTextMaxChars
        /// <summary>
        /// Whole-number text only; a value such as 20 is stored as 20, and this class does not
        /// apply it to any text itself.
        /// </summary>
        [XmlIgnore]
        public int? TabTextMaxChars
        {
            get { return this._TabTextMaxChars; }
            set { this._TabTextMaxChars = value; }
        }

        [XmlElement("TabTextMaxChars")]
        public string TabTextMaxCharsAsText
        {
          get
          {
              return this.TabTextMaxChars == null ? null : this.TabTextMaxChars.ToString();
          }
          set
          {
              this.TabTextMaxChars = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //TabTextMaxChars

        #region ThumbnailReadableSize
        [XmlIgnore]
        public int? ThumbnailReadableSize
        {
            get { return this._ThumbnailReadableSize; }
            set { this._ThumbnailReadableSize = value; }
        }

        [XmlElement("ThumbnailReadableSize")]
        public string ThumbnailReadableSizeAsText
        {
          get
          {
              return this.ThumbnailReadableSize == null ? null : this.ThumbnailReadableSize.ToString();
          }
          set
          {
              this.ThumbnailReadableSize = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //ThumbnailReadableSize

        #region ZoomMax
        /// <summary>
        /// ZoomMax and ZoomMin are read independently, so nothing here ensures ZoomMin is at most
        /// ZoomMax; a file with ZoomMin 200 and ZoomMax 50 loads both values unchanged.
        /// </summary>
        [XmlIgnore]
        public int? ZoomMax
        {
            get { return this._ZoomMax; }
            set { this._ZoomMax = value; }
        }

        [XmlElement("ZoomMax")]
        public string ZoomMaxAsText
        {
          get
          {
              return this.ZoomMax == null ? null : this.ZoomMax.ToString();
          }
          set
          {
              // An element absent from the file leaves ZoomMax null regardless of ZoomMin, so one
              // bound can be set while the other is not.
              this.ZoomMax = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //ZoomMax

        #region ZoomMin
        [XmlIgnore]
        public int? ZoomMin
        {
            get { return this._ZoomMin; }
            set { this._ZoomMin = value; }
        }

        [XmlElement("ZoomMin")]
        public string ZoomMinAsText
        {
          get
          {
              return this.ZoomMin == null ? null : this.ZoomMin.ToString();
          }
          set
          {
              // An empty <ZoomMin/> element clears this setting to null, the same as leaving the
              // element out.
              this.ZoomMin = string.IsNullOrEmpty(value) ? (int?) null : int.Parse(value);
          }
        }
        #endregion //ZoomMin



        #endregion //Properties
    }
}
