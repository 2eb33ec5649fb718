// Stand-in for Office's command bars: a built-in command run through ExecuteMso is recorded in Executed;
// "ShowClipboard" shows or hides the "Office Clipboard" pane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class CommandBarsClass : CommandBars
    {
        public List<string> Executed { get; } = new List<string>();

        public int Count => _bars.Count;

        private readonly List<CommandBarClass> _bars = new List<CommandBarClass> { new CommandBarClass("Office Clipboard") };

        public CommandBar this[object Index] => Index is string name
            ? _bars.FirstOrDefault(b => b.Name == name) ?? throw new ArgumentException("No command bar is named " + name)
            : _bars[Convert.ToInt32(Index) - 1];

        public void ExecuteMso(string idMso)
        {
            Executed.Add(idMso);
            if (idMso == "ShowClipboard") this["Office Clipboard"].Visible = !this["Office Clipboard"].Visible;
        }

        public bool GetEnabledMso(string idMso) => true;

        public IEnumerator GetEnumerator() => _bars.ToList().GetEnumerator();
    }
}
