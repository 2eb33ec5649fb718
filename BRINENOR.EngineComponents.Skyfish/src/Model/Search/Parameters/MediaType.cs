/*
 * Media kinds a search can be limited to; the wrapper's searches use only image.
 */
namespace BRINENOR.EngineComponents.Skyfish.Model.Search.Parameters
{
    public enum MediaType
    {
        generic=0,
        image=1,
        vector=2,
        video=3
    }
}
