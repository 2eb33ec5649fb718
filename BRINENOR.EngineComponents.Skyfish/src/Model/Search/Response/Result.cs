/*
 * Maps a search reply. Result wraps Response, which holds the Media list and a hit count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BRINENOR.EngineComponents.Skyfish.Model.Search.Response
{
    [JsonArray]
    public class Media : List<MediaFields>
    {
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class Response
    {
        /// <summary>
        /// Creating the nested objects here keeps Media non-null when the reply has no media key.
        /// </summary>
        public Response()
        {
            Media = new Media();
        }
        [JsonProperty(PropertyName = "media")]
        public Media Media { get; set; }
        [JsonProperty(PropertyName = "hits")]
        public int Hits { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class Result
    {
        /// <summary>
        /// Likewise keeps Response non-null when the reply has no response key.
        /// </summary>
        public Result()
        {
            Response = new Response();
        }
        [JsonProperty(PropertyName = "response")]
        public Response Response { get; set; }
        [JsonProperty(PropertyName = "media_count")]
        public int MediaCount { get; set; }
        [JsonProperty(PropertyName = "media_offset")]
        public int MediaOffset { get; set; }
        /// <summary>
        /// Filled from the plain "url" key despite its name.
        /// </summary>
        [JsonProperty(PropertyName = "url")]
        public string PngOriginalUrl { get; set; }
    }
}
