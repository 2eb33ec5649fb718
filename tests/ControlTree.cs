using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// The controls below a control, as the tests look for them on a form, a dialog or a pane:
    /// depth first, each parent's controls in the order it holds them.
    /// </summary>
    public static class ControlTree
    {
        public static IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>The first control of the type below the root that matches, or null.</summary>
        public static T Find<T>(Control root, Func<T, bool> match = null) where T : Control =>
            Descendants(root).OfType<T>().FirstOrDefault(c => match == null || match(c));
    }
}
