using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OfficeHost
{
    /// <summary>
    /// OfficeHost.exe &lt;powerpoint|word|excel&gt; &lt;add-in.dll[:Type]&gt; [--open FILE]... [--select SLIDE]... [--press CONTROL]...
    /// [--vba METHOD ARG...]... [--save FILE] [--quit]
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !Host.Kinds.Contains(args[0].ToLowerInvariant()))
            {
                Console.Error.WriteLine("usage: OfficeHost <powerpoint|word|excel> <add-in.dll[:Type]> [--open FILE]... [--select SLIDE]... [--press CONTROL]... [--vba METHOD ARG...]... [--save FILE] [--quit]");
                return 2;
            }
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            var host = new Host(args[0].ToLowerInvariant());
            var actions = new List<Func<Host, bool>>();
            var quit = false;
            for (var i = 2; i < args.Length; i++)
            {
                var option = args[i];
                if (option == "--quit") { quit = true; continue; }
                if (option == "--vba")
                {
                    var call = args.Skip(i + 1).TakeWhile(a => !a.StartsWith("--")).ToArray();
                    i += call.Length;
                    actions.Add(h => h.Vba(call[0], call.Skip(1).ToArray()));
                    continue;
                }
                if (i + 1 >= args.Length) { Console.Error.WriteLine(option + " needs a value"); return 2; }
                var value = args[++i];
                switch (option)
                {
                    // Files named after a press or call are opened then, in the running application.
                    case "--open": if (actions.Count == 0) host.OpenFiles.Add(value); else actions.Add(h => h.Open(value)); break;
                    case "--press": actions.Add(h => h.Press(value)); break;
                    case "--select": actions.Add(h => h.Select(value)); break;
                    case "--save": actions.Add(h => h.Save(value)); break;
                    default: Console.Error.WriteLine("unknown option " + option); return 2;
                }
            }
            if (quit) AnswerMessageBoxes();
            var ok = host.Start(args[1]);
            foreach (var action in actions) ok &= action(host);
            if (quit)
            {
                // add-ins make their macro calls from threads of their own, and their timers tick in the message loop
                for (var until = DateTime.Now.AddSeconds(2); DateTime.Now < until; System.Threading.Thread.Sleep(20)) Application.DoEvents();
                Console.WriteLine(host.State());
                host.Stop();
                return ok ? 0 : 1;
            }
            Application.EnableVisualStyles();
            Application.Run(new HostWindow(host));
            host.Stop();
            return ok ? 0 : 1;
        }
    
        /// <summary>With --quit nobody is at the screen: each message box an add-in shows is printed and
        /// answered with its default button, as a user pressing Enter would.</summary>
        static void AnswerMessageBoxes()
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().FullName.Contains("MessageBox")).ToList())
                {
                    var text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(box);
                    Console.WriteLine("Message box: " + box.Text + ": " + text);
                    if (box.AcceptButton != null) box.AcceptButton.PerformClick(); else box.Close();
                }
            };
            timer.Start();
        }
    }
}
