// Stand-in for the global keyboard hook library: a device hook, not rebuilt. The listener keeps its
// handlers and its Enabled flag; no keyboard is hooked, so it raises nothing by itself.
using System.Windows.Forms;
using MouseKeyboardActivityMonitor.WinApi;

namespace MouseKeyboardActivityMonitor
{
    public class KeyboardHookListener
    {
        public KeyboardHookListener(Hooker hooker)
        {
            Hooker = hooker;
        }

        public Hooker Hooker { get; }
        public bool Enabled { get; set; }
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
    }
}

namespace MouseKeyboardActivityMonitor.WinApi
{
    /// <summary>Which hook a listener uses: the application's own (AppHooker).</summary>
    public abstract class Hooker { }

    public class AppHooker : Hooker { }
}
