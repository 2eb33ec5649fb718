using System.Collections.Generic;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags
{
    /// <summary>
    /// Finds the meta tags that an Office object (or plain text) carries. Find returns their count
    /// and keeps them in Tags; AsString gives them back as one line.
    /// </summary>
    public interface ITagManager<TContainer>
    {
        List<Tag> Tags { get; }

        int Find(TContainer objectWithTag);

        string AsString();
    }
}
