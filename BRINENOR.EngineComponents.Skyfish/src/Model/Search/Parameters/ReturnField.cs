/*
 * Declares combinable bit flags naming the fields a search can return, one distinct bit per
 * member.
 */
using System;

namespace BRINENOR.EngineComponents.Skyfish.Model.Search.Parameters
{
    [Flags]
    public enum ReturnField : int
    {
        Keywords = 0x0001,
        Media_type = 0x0002,
        Height = 0x0004,
        Width = 0x0008,
        Unique_media_id = 0x0010,
        Folder_id = 0x0020,
        Created = 0x0040,
        Title = 0x0080,
        Thumbnail_url = 0x0100,
        Thumbnail_url_ssl = 0x0200,
        Filename = 0x0400,
        /// <summary>
        /// ALL has its own bit (0x0800) and is not the OR of the other members.
        /// </summary>
        ALL = 0x0800
    }
}
