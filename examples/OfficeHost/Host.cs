/*
 * Plays Office's part for an add-in run from a command line. The constructor creates the
 * application object for the chosen kind. Start opens a document and loads the add-in either as a
 * VSTO AddInBase or through an Init type, and both paths fill Ribbon with items whose delegates
 * call the add-in's ribbon callbacks. Press, Vba, Select, Open and Save then act on the running
 * add-in; each reports a failure to standard error and returns false instead of throwing. State
 * prints the document through DocumentState, and Stop shuts the add-in down and disposes its task
 * pane controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using Tools = Microsoft.Office.Tools;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    /// <summary>
    /// Does Office's part for an add-in: makes the stand-in application, opens the documents, starts the add-in as
    /// Office does and calls its ribbon callbacks and its automation object by name.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Kind is compared against these exact lowercase strings throughout, and any value other
        /// than powerpoint or word is handled as excel.
        /// </summary>
        public static readonly string[] Kinds = { "powerpoint", "word", "excel" };

        public readonly string Kind;
        /// <summary>
        /// These files are opened by Start after the add-in loads, so they must be added before
        /// Start is called.
        /// </summary>
        public readonly List<string> OpenFiles = new List<string>();
        public readonly List<RibbonItem> Ribbon = new List<RibbonItem>();
        public readonly RibbonUI RibbonUI = new RibbonUI();
        public dynamic Application;
        public AddInBase AddIn;
        /// <summary>
        /// This is the object the add-in hands VBA, and Vba calls its members. It stays null on the
        /// Init path.
        /// </summary>
        public object Automation;
        /// <summary>
        /// This object's methods are searched by name for callbacks that have no route.
        /// LoadRibbonXml sets it to the extensibility object or the director.
        /// </summary>
        private object _callbacks;
        /// <summary>
        /// Holds the name of the ribbon XML's loadImage callback, which serves every image
        /// attribute in that XML.
        /// </summary>
        private string _loadImage;
        /// <summary>The chart add-in's callbacks by kind (onAction, getEnabled, ...), whatever name its ribbon gives them.</summary>
        private Dictionary<string, Func<object[], object>> _routes;

        public Host(string kind)
        {
            Kind = kind;
            var office = typeof(AddInBase).Assembly;
            // The application type is looked up in the same assembly as AddInBase, trying
            // ApplicationClass first and then Application. If neither exists, CreateInstance
            // receives null and throws.
            var ns = "Microsoft.Office.Interop." + (kind == "powerpoint" ? "PowerPoint" : kind == "word" ? "Word" : "Excel");
            var type = office.GetType(ns + ".ApplicationClass") ?? office.GetType(ns + ".Application");
            Application = Activator.CreateInstance(type);
        }

        /// <summary>
        /// Stays null until an AddInBase add-in has been constructed.
        /// </summary>
        public CustomTaskPaneCollection TaskPanes => AddIn?.CustomTaskPanes;

        /// <summary>Loads and starts the add-in with a new document, or starts it and then opens the files, as Office
        /// does; false when it failed.</summary>
        public bool Start(string addIn)
        {
            try
            {
                // Without files, a blank document is created before the add-in loads. With files,
                // the add-in loads first and the files are opened afterwards through OpenFile.
                if (OpenFiles.Count == 0)
                {
                    if (Kind == "powerpoint") ((PowerPoint.Presentations)Application.Presentations).Add();
                    else if (Kind == "word") ((Word.Documents)Application.Documents).Add();
                    else Application.Workbooks.Add();
                }
                Load(addIn);
                foreach (var file in OpenFiles) OpenFile(file);
                return true;
            }
            catch (Exception e)
            {
                Report("start", e);
                return false;
            }
        }

        /// <summary>Opens a file in the running application, as the user does; false when it failed.</summary>
        public bool Open(string file)
        {
            try
            {
                OpenFile(file);
                return true;
            }
            catch (Exception e)
            {
                Report("open", e);
                return false;
            }
        }

        private void OpenFile(string file)
        {
            var path = Path.GetFullPath(file);
            if (Kind == "powerpoint") ((PowerPoint.Presentations)Application.Presentations).Open(path);
            else if (Kind == "word") ((Word.Documents)Application.Documents).Open(path);
            else Application.Workbooks.Open(path);
        }

        private void Load(string addIn)
        {
            // The argument is either a path or a path followed by a colon and a type name. The
            // colon counts as a separator only when the text before it ends in .dll or .exe, so
            // C:\x\a.dll stays whole, while C:\x\a.dll:Ns.ThisAddIn splits into the path and
            // Ns.ThisAddIn.
            var colon = addIn.LastIndexOf(':');
            var hasType = colon > 0 && (addIn.Substring(0, colon).EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || addIn.Substring(0, colon).EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
            var path = hasType ? addIn.Substring(0, colon) : addIn;
            var assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            // Office runs an add-in with its own binding redirects: an assembly asked for in another version is the one beside it.
            var folder = Path.GetDirectoryName(assembly.Location);
            // The handler is added on every load and never removed. It answers with a DLL of the
            // requested simple name from the add-in's folder, whatever version was asked for, and
            // returns null when there is none so that the normal failure follows.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            // Without a type name, the first concrete AddInBase subclass wins, and failing that a
            // type named Init. When neither exists, First throws and Start reports it.
            var type = hasType ? assembly.GetType(addIn.Substring(colon + 1), true)
                : assembly.GetTypes().FirstOrDefault(t => typeof(AddInBase).IsAssignableFrom(t) && !t.IsAbstract)
                  ?? assembly.GetTypes().First(t => t.Name == "Init");
            if (typeof(AddInBase).IsAssignableFrom(type)) StartAddIn(type);
            else StartInit(type);
        }

        /// <summary>A VSTO add-in: start-up, ribbon XML or designer ribbons, automation object.</summary>
        private void StartAddIn(Type type)
        {
            // Takes the constructor with the most parameters. Parameters typed as a Factory get a
            // newly created factory and all others get null, so ThisAddIn(Factory,
            // IServiceProvider) receives a factory and null.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters()
                .Select(p => typeof(Tools.Factory).IsAssignableFrom(p.ParameterType) ? Activator.CreateInstance(FactoryType(p.ParameterType)) : null).ToArray();
            AddIn = (AddInBase)constructor.Invoke(arguments);
            // HostApplication is set before Start, so the add-in's startup handler can already
            // read it.
            AddIn.HostApplication = Application;
            AddIn.Start();
            var extensibility = AddIn.GetRibbonExtensibility();
            // The ribbon XML is asked for under this host's ribbon id, and its callbacks are then
            // looked up on the extensibility object itself.
            if (extensibility != null) LoadRibbonXml(extensibility.GetCustomUI(RibbonId), extensibility);
            foreach (var ribbon in AddIn.GetRibbonObjects().OfType<Tools.Ribbon.RibbonBase>()) LoadDesignerRibbon(ribbon);
            Automation = AddIn.GetAutomationObject();
        }

        private Type FactoryType(Type declared)
        {
            // A concrete declared type other than the base Factory is created as it is. Otherwise
            // Word and Excel get their ApplicationFactory when the assembly holds one, and
            // PowerPoint, or a missing type, falls back to Factory.
            if (!declared.IsAbstract && declared != typeof(Tools.Factory)) return declared;
            var office = typeof(AddInBase).Assembly;
            var name = Kind == "word" ? "Microsoft.Office.Tools.Word.ApplicationFactory" : Kind == "excel" ? "Microsoft.Office.Tools.Excel.ApplicationFactory" : null;
            return (name == null ? null : office.GetType(name)) ?? typeof(Tools.Factory);
        }

        /// <summary>The chart add-in's host part: new Init(kind, application, factory, window), its ribbon, its callbacks routed to its CallDirector.</summary>
        private void StartInit(Type type)
        {
            // Init must have a four-parameter constructor. It receives an enum member whose name
            // matches Kind when case is ignored, the application, a factory and a window function
            // that always returns 0. First throws if no constructor or no enum member matches.
            var constructor = type.GetConstructors().First(c => c.GetParameters().Length == 4);
            var parameters = constructor.GetParameters();
            var kind = Enum.GetNames(parameters[0].ParameterType).First(n => n.Equals(Kind, StringComparison.OrdinalIgnoreCase));
            var init = constructor.Invoke(new object[] { Enum.Parse(parameters[0].ParameterType, kind), (object)Application,
                Activator.CreateInstance(FactoryType(typeof(Tools.Factory))), new Func<int>(() => 0) });
            var xml = (string)type.GetMethod("GetRibbon").Invoke(init, null);
            // Without a CallDirector no callback can be routed, so loading stops and the ribbon
            // XML becomes the exception's message.
            if (type.GetProperty("CallDirector").GetValue(init) == null) throw new InvalidOperationException(xml);
            LoadInitRibbon(init, xml);
        }

        /// <summary>Init holds the loaded ribbon; its CallDirector answers each callback from the control's tag.</summary>
        private void LoadInitRibbon(object init, string xml)
        {
            // Init gets the same RibbonUI that the XML's onLoad callback receives.
            init.GetType().GetProperty("Ribbon").SetValue(init, RibbonUI);
            dynamic director = init.GetType().GetProperty("CallDirector").GetValue(init);
            // Routes are keyed by callback kind, so the method names written in the ribbon XML are
            // ignored on this path. Most routes pass the director the control's tag, while
            // getContent and loadImage pass their first argument unchanged.
            _routes = new Dictionary<string, Func<object[], object>>
            {
                ["onAction"] = a => { director.ButtonClicked(((IRibbonControl)a[0]).Tag); return null; },
                ["getEnabled"] = a => director.GetEnable(((IRibbonControl)a[0]).Tag),
                ["getVisible"] = a => director.GetVisible(((IRibbonControl)a[0]).Tag),
                ["getContent"] = a => director.GetContentForMenu(a[0]),
                ["loadImage"] = a => director.LoadImage((string)a[0])
            };
            LoadRibbonXml(xml, (object)director);
        }

        private string RibbonId => Kind == "powerpoint" ? "Microsoft.PowerPoint.Presentation" : Kind == "word" ? "Microsoft.Word.Document" : "Microsoft.Excel.Workbook";

        private static readonly string[] Pressable = { "button", "toggleButton", "checkBox" };

        private void LoadRibbonXml(string xml, object callbacks)
        {
            _callbacks = callbacks;
            var root = XElement.Parse(xml);
            _loadImage = (string)root.Attribute("loadImage");
            // Only buttons, toggle buttons, check boxes and dynamic menus that have an id become
            // items. A control's group is its nearest group or contextMenu ancestor, labelled by
            // its label, id or idMso in that order, or empty when there is none.
            foreach (var element in root.Descendants().Where(e => (Pressable.Contains(e.Name.LocalName) || e.Name.LocalName == "dynamicMenu") && e.Attribute("id") != null))
            {
                var group = element.Ancestors().FirstOrDefault(a => a.Name.LocalName == "group" || a.Name.LocalName == "contextMenu");
                Ribbon.Add(Item(element, group == null ? "" : (string)group.Attribute("label") ?? (string)group.Attribute("id") ?? (string)group.Attribute("idMso") ?? ""));
            }
            var onLoad = (string)root.Attribute("onLoad");
            // onLoad runs only after all items have been collected, and it receives RibbonUI.
            if (onLoad != null) Call("onLoad", onLoad, RibbonUI);
        }

        private RibbonItem Item(XElement element, string group)
        {
            // The control's context is the active window, except in Excel, where it is null. The
            // lambda reads it again each time it is asked.
            var control = new RibbonControl((string)element.Attribute("id"), (string)element.Attribute("tag"), () => Kind == "excel" ? null : (object)Application.ActiveWindow);
            // Anything that is not a plain button is pressed as a toggle, including check boxes
            // and dynamic menus.
            var toggle = element.Name.LocalName != "button";
            var item = new RibbonItem
            {
                Id = control.Id,
                Group = group,
                Label = () => (string)element.Attribute("label") ?? Ask<string>(element, "getLabel", control) ?? control.Id
            };
            // An image by name comes from the ribbon's loadImage, once.
            var image = (string)element.Attribute("image");
            if (image != null)
            {
                // Lazy calls loadImage at most once per item, on first use. A failure is reported
                // and leaves the image null, and that null is then kept.
                var picture = new Lazy<System.Drawing.Image>(() =>
                {
                    try { return (System.Drawing.Image)Call("loadImage", _loadImage, image); }
                    catch (Exception e) { Report("image " + image, e); return null; }
                });
                item.Image = () => picture.Value;
            }
            // A getEnabled callback takes precedence over a fixed enabled attribute, and the same
            // holds for visibility just below. With neither attribute, this method does not set
            // the delegate.
            if (element.Attribute("getEnabled") != null) item.Enabled = () => Ask<bool>(element, "getEnabled", control);
            else if (element.Attribute("enabled") != null) item.Enabled = () => (bool)element.Attribute("enabled");
            if (element.Attribute("getVisible") != null) item.Visible = () => Ask<bool>(element, "getVisible", control);
            else if (element.Attribute("visible") != null) item.Visible = () => (bool)element.Attribute("visible");
            // A menu's buttons show only where the menu is visible; Office asks the menu itself.
            if (element.Parent.Name.LocalName == "menu" && element.Parent.Attribute("id") != null)
            {
                // The old delegate is captured before Visible is replaced, so the combined
                // delegate calls it rather than itself. The parent menu is built as an item only
                // to borrow its Visible delegate.
                var own = item.Visible;
                var menu = Item(element.Parent, group).Visible;
                item.Visible = () => menu() && own();
            }
            // A dynamic menu's buttons are the menu XML its getContent returns when it is opened.
            if (element.Attribute("getContent") != null)
                item.Content = () => XElement.Parse(Ask<string>(element, "getContent", control)).Descendants()
                    .Where(e => Pressable.Contains(e.Name.LocalName) && e.Attribute("id") != null).Select(e => Item(e, item.Label())).ToList();
            var onAction = (string)element.Attribute("onAction");
            // Without getPressed Office keeps the control's state itself and hands onAction the new one.
            var pressed = false;
            // A missing onAction makes Press do nothing. A plain button passes only the control. A
            // toggle passes the opposite of its current state: from getPressed when it exists,
            // otherwise from the local flag. For example, a flag of false sends true and stores
            // true.
            item.Press = () =>
            {
                if (onAction == null) return;
                if (toggle) Call("onAction", onAction, control, pressed = !(element.Attribute("getPressed") != null ? Ask<bool>(element, "getPressed", control) : pressed));
                else Call("onAction", onAction, control);
            };
            return item;
        }

        private T Ask<T>(XElement element, string callback, IRibbonControl control)
        {
            var name = (string)element.Attribute(callback);
            // A missing attribute answers default(T), which is null for strings and false for
            // bool, without calling anything.
            return name == null ? default(T) : (T)Call(callback, name, control);
        }

        /// <summary>Calls a ribbon callback (of a kind such as onAction) by name, as Office does, or by its route.</summary>
        private object Call(string kind, string name, params object[] arguments)
        {
            // On the Init path every callback of a routed kind goes to its route, whatever its
            // name.
            if (_routes != null && _routes.TryGetValue(kind, out var route)) return route(arguments);
            // Methods match by name and argument count only, public or not, and the first match is
            // used. A missing method throws MissingMethodException.
            var method = _callbacks.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length)
                ?? throw new MissingMethodException(_callbacks.GetType().Name, name);
            try
            {
                return method.Invoke(_callbacks, arguments);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the add-in's own exception with its original stack trace. The throw
                // after it is never reached.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private void LoadDesignerRibbon(Tools.Ribbon.RibbonBase ribbon)
        {
            // PerformLoad hands the designer ribbon the same RibbonUI. Each control becomes an
            // item, and a split button's items follow the split button itself. An item is visible
            // only when the control, its group and its tab are all visible, and pressing it runs
            // PerformClick.
            ribbon.PerformLoad(RibbonUI);
            foreach (var tab in ribbon.Tabs)
                foreach (var group in tab.Groups)
                    foreach (var control in group.Items.SelectMany(c => c is Tools.Ribbon.RibbonSplitButton split ? new[] { c }.Concat(split.Items) : new[] { c }))
                        Ribbon.Add(new RibbonItem
                        {
                            Id = control.Name, Group = group.Label ?? "", Label = () => control.Label ?? control.Name,
                            Enabled = () => control.Enabled, Visible = () => control.Visible && group.Visible && tab.Visible, Press = control.PerformClick
                        });
        }

        /// <summary>Presses a ribbon control found by id or label; false (with the message) when its callback threw.</summary>
        public bool Press(string control)
        {
            // Lookup goes by id, then by label, then through the content of each visible and
            // enabled dynamic menu. That last step calls the menu's getContent and so runs code in
            // the add-in.
            var item = Ribbon.FirstOrDefault(r => r.Id == control) ?? Ribbon.FirstOrDefault(r => r.Label() == control)
                ?? Ribbon.Where(r => r.Content != null && r.Visible() && r.Enabled()).SelectMany(r => r.Content()).FirstOrDefault(r => r.Id == control || r.Label() == control);
            if (item == null)
            {
                Console.Error.WriteLine("no ribbon control " + control);
                return false;
            }
            return Press(item);
        }

        /// <summary>Presses a ribbon control or a menu's entry itself, as Office hands the control to its callback.</summary>
        public bool Press(RibbonItem item)
        {
            try
            {
                item.Press();
                return true;
            }
            catch (Exception e)
            {
                Report(item.Id, e);
                return false;
            }
        }

        /// <summary>Selects a slide of the active presentation (by number), as a click on it in PowerPoint does.</summary>
        public bool Select(string slide)
        {
            try
            {
                if (Kind != "powerpoint") throw new NotSupportedException("--select selects slides in powerpoint");
                ((PowerPoint.Presentation)Application.ActivePresentation).Slides[int.Parse(slide)].Select();
                return true;
            }
            catch (Exception e)
            {
                Report("select " + slide, e);
                return false;
            }
        }

        /// <summary>A call on the automation object, as VBA makes it: arguments are converted to the parameters' types.</summary>
        public bool Vba(string method, string[] arguments)
        {
            try
            {
                if (Automation == null) throw new InvalidOperationException("the add-in hands VBA no object");
                // A method with the same name and argument count is tried first. Otherwise a
                // property of that name is used: a single argument sets it before it is read back,
                // and no argument only reads it.
                var target = Automation.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == arguments.Length);
                object result;
                if (target != null)
                {
                    var values = target.GetParameters().Select((p, i) => Convert(arguments[i], p.ParameterType)).ToArray();
                    // This unwraps the reflection wrapper, so the report names the add-in's own
                    // exception.
                    try { result = target.Invoke(Automation, values); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
                else
                {
                    var property = Automation.GetType().GetProperty(method) ?? throw new MissingMemberException(Automation.GetType().Name, method);
                    if (arguments.Length == 1) property.SetValue(Automation, Convert(arguments[0], property.PropertyType));
                    result = property.GetValue(Automation);
                }
                // For example, Vba("Show", ["1"]) prints Show(1) -> followed by the result. A void
                // method or a null result prints "nothing".
                Console.WriteLine("{0}({1}) -> {2}", method, string.Join(", ", arguments), result ?? "nothing");
                return true;
            }
            catch (Exception e)
            {
                Report(method, e);
                return false;
            }
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            // Booleans are read as in VBA: 1, -1 or true in any case count as true, and everything
            // else is false. Other types convert with the invariant culture, so 2.5 parses with a
            // dot.
            if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text == "-1";
            return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Save(string file)
        {
            try
            {
                var path = Path.GetFullPath(file);
                if (Kind == "powerpoint") ((PowerPoint.Presentation)Application.ActivePresentation).SaveAs(path);
                else if (Kind == "word") ((Word.Document)Application.ActiveDocument).SaveAs2(path);
                else Application.ActiveWorkbook.SaveAs(path);
                Console.WriteLine("saved " + path);
                return true;
            }
            catch (Exception e)
            {
                Report("save", e);
                return false;
            }
        }

        private static void Report(string what, Exception e)
        {
            Console.Error.WriteLine("{0}: {1}: {2}", what, e.GetType().Name, e.Message);
            // Setting OFFICEHOST_TRACE to any value adds the full exception with its stack trace.
            if (Environment.GetEnvironmentVariable("OFFICEHOST_TRACE") != null) Console.Error.WriteLine(e);
        }

        public string State() => DocumentState.Of(this);

        /// <summary>Office closing: the add-in's shut-down, then its task panes' controls are disposed.</summary>
        public void Stop()
        {
            // The controls are collected before the add-in stops and disposed after it. If Stop
            // throws, the disposal is skipped and the failure is only reported.
            var controls = TaskPanes?.Select(pane => pane.Control).ToList();
            try
            {
                AddIn?.Stop();
                controls?.ForEach(control => control.Dispose());
            }
            catch (Exception e) { Report("shutdown", e); }
        }
    }
}
