// Stand-in for a command bar or task pane of the host: its name and whether it is shown.

namespace Microsoft.Office.Core
{
    public class CommandBarClass : CommandBar
    {
        internal CommandBarClass(string name) { Name = name; }

        public string Name { get; }
        public bool Visible { get; set; }
    }
}
