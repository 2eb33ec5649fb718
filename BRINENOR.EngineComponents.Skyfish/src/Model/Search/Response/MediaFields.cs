/*
 * Maps one media entry of a search response. With OptIn, only members with JsonProperty are read,
 * each from the snake_case key given.
 */
using Newtonsoft.Json;

namespace BRINENOR.EngineComponents.Skyfish.Model.Search.Response
{

    [JsonObject(MemberSerialization.OptIn)]
    public class MediaFields
    {
        /// <summary>
        /// Stays null when the reply has no keywords key.
        /// </summary>
        [JsonProperty(PropertyName = "keywords")]
        public string[] Keywords { get; set; }
        [JsonProperty(PropertyName = "media_type")]
        public string MediaType { get; set; }
        /// <summary>
        /// Height and width are kept as the strings sent, not as numbers.
        /// </summary>
        [JsonProperty(PropertyName = "height")]
        public string Height { get; set; }
        [JsonProperty(PropertyName = "width")]
        public string Width { get; set; }
        [JsonProperty(PropertyName = "unique_media_id")]
        public string UniqueMediaId { get; set; }
        /// <summary>
        /// Unlike the string ids, folder_id is read as an int, so a non-numeric value cannot be
        /// converted.
        /// </summary>
        [JsonProperty(PropertyName = "folder_id")]
        public int FolderId { get; set; }
        [JsonProperty(PropertyName = "created")]
        public string Created { get; set; }
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "thumbnail_url")]
        public string ThumbnailUrl { get; set; }
        [JsonProperty(PropertyName = "thumbnail_url_ssl")]
        public string ThumbnailUrlSsl { get; set; }
        [JsonProperty(PropertyName = "filename")]
        public string Filename { get; set; }
    }
}
