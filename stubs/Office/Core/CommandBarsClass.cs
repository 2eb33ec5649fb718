// Stand-in for Office's command bars: a built-in command run through ExecuteMso is recorded in Executed.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class CommandBarsClass : CommandBars
    {
        private readonly List<CommandBarClass> _bars = new List<CommandBarClass>();

        public List<string> Executed { get; } = new List<string>();

        /// <summary>A bar is found by name (made on first use) or by one-based index.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                if (!(Index is string name)) return _bars[System.Convert.ToInt32(Index) - 1];
                var bar = _bars.Find(b => b.Name == name);
                if (bar == null) _bars.Add(bar = new CommandBarClass(name));
                return bar;
            }
        }

        public int Count => _bars.Count;

        /// <summary>What the host application does for a built-in command (such as a paste); set by the application.</summary>
        internal System.Action<string> OnExecute;

        public void ExecuteMso(string idMso)
        {
            Executed.Add(idMso);
            OnExecute?.Invoke(idMso);
        }

        public bool GetEnabledMso(string idMso) => true;

        public IEnumerator GetEnumerator() => _bars.GetEnumerator();
    }
}
