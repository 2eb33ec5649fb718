namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>How an item is inserted: linked to its source or as a plain copy.</summary>
    public enum InsertType
    {
        UnlinkedInsert = 0,
        Picture = UnlinkedInsert,
        Embedded = UnlinkedInsert,
        LinkedInsert,
        Link = LinkedInsert,
        Linked = LinkedInsert,
        KeepLink = LinkedInsert,
        Override,
        ReferenceImage,
        FileSystem
    }
}
