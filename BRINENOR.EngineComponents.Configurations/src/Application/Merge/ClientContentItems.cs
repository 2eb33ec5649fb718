/*
 * Dictionary of content items keyed by file name, lower-cased in ClientContent.
 */
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.Configurations.Application.Merge
{
    public class ClientContentItems : Dictionary<string, ClientContentItem>
    {
    }
}
