using BRINENOR.EngineComponents.Configurations.Enums;
using System.ComponentModel;

namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    /// <summary>
    /// A query typed by its input, either text or meta. Property changes are announced.
    /// </summary>
    public interface ISearchQuery<TInput>  : INotifyPropertyChanged
    {
        /// <summary>
        /// Input text or input meta to search
        /// </summary>
        TInput Input { get; set; }
        ShopperType ShopperType { get; set; }
        ISearchConfig SearchConfig { get; set; }
    }
}
