// Stand-in for a command bar (such as the Office clipboard's pane): its name and visibility.
namespace Microsoft.Office.Core
{
    public class CommandBarClass : CommandBar
    {
        public CommandBarClass(string name) { Name = name; }

        public string Name { get; }
        public bool Visible { get; set; }
    }
}
