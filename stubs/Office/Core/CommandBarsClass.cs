// Stand-in for Office's command bars: a built-in command run through ExecuteMso is recorded in Executed.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public class CommandBarsClass : CommandBars
    {
        public List<string> Executed { get; } = new List<string>();

        public int Count => 0;

        public void ExecuteMso(string idMso) => Executed.Add(idMso);

        public bool GetEnabledMso(string idMso) => true;

        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
