/*
 * Models folder records read from JSON. Because of OptIn, only members marked with JsonProperty
 * are filled, and the list subclass lets a JSON array deserialize straight into folders.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BRINENOR.EngineComponents.Skyfish.Model
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FolderDetail
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "parent")]
        public string Parent { get; set; }

        /// <summary>
        /// Parses Parent on each read: "12" gives 12, while null or non-numeric text leaves
        /// TryParse's 0.
        /// </summary>
        public int ParentId
        {
            get
            {
                int i;
                int.TryParse(Parent, out i);
                return i;
            }
        }

        [JsonProperty(PropertyName = "company_id")]
        public int Company_id { get; set; }
        [JsonProperty(PropertyName = "created")]
        public string Created { get; set; }
        /// <summary>
        /// Has no JsonProperty, so it is never read from JSON.
        /// </summary>
        public int FilesCount { get; set; }

    }
    [JsonArray]
    public class Folders : List<FolderDetail>
    {
    }

}
