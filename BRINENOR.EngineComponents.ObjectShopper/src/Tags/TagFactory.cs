using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Tags.Managers;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags
{
    /// <summary>
    /// Tag factory
    /// </summary>
    public static class TagFactory
    {
        /// <summary>
        /// Create and return Tag manager
        /// </summary>
        /// <typeparam name="TContainer"></typeparam>
        /// <param name="tagType">Tag type</param>
        /// <returns>Tag manager</returns>
        public static ITagManager<TContainer> CreateTagManager<TContainer>(TagType tagType)
            where TContainer : class
        {
            // The "as" cast yields null when the chosen manager does not implement
            // ITagManager<TContainer>, such as Slide with Word.Shape. Every manager implements
            // ITagManager<string>.
            switch (tagType)
            {
                case TagType.Slide:
                    return new SlideTagManager() as ITagManager<TContainer>;
                case TagType.Shape:
                    return new ShapeTagManager() as ITagManager<TContainer>;
                case TagType.Field:
                    return new FieldTagManager() as ITagManager<TContainer>;
                case TagType.Control:
                    return new ControlTagManager() as ITagManager<TContainer>;
                // Unknown types get a manager that only parses plain text.
                default:
                    return new DefaultTagManager() as ITagManager<TContainer>;
            }
        }

    }//end of class TagFactory
}//end of namespace BRINENOR.EngineComponents.ObjectShopper.Tags
