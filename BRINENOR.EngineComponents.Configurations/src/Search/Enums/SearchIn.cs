using System;

namespace BRINENOR.EngineComponents.Configurations.Search.Enums
{
    /// <summary>
    /// The parts of an item a search looks in. Names for one part in slides, documents and
    /// images share its bit.
    /// </summary>
    [Flags]
    public enum SearchIn
    {
        FileName = 1,
        Name = FileName,
        FilenameOnly = FileName,
        Title = 2,
        SearchInTitle = Title,
        Description = 4,
        Note = Description,
        SearchInDescription = Description,
        DocumentDescriptionOnly = Description,
        Content = 8,
        Slide = Content,
        FullText = Content,
        DocumentText = Content,
        SearchInWord = Content,
        Tag = 16,
        Metatag = Tag,
        ImageMetadataTagOnly = Tag,
        SearchInHidden = 32,
        All = FileName | Title | Description | Content,
        Default = All
    }
}
