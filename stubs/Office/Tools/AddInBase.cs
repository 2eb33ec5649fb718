// Stand-in for VSTO's add-in base class. A generated ThisAddIn derives from it; the host (examples/OfficeHost)
// sets HostApplication, calls Start() (Initialize, FinishInitialization, Startup event) and asks the add-in for its
// ribbons and automation object as Office does.
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase : IDisposable
    {
        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            Factory = factory ?? new Factory();
            ServiceProvider = serviceProvider;
            Identifier = identifier;
            CustomTaskPanes = Factory.CreateCustomTaskPaneCollection();
        }

        public Factory Factory { get; }
        public IServiceProvider ServiceProvider { get; }
        public string Identifier { get; }
        public CustomTaskPaneCollection CustomTaskPanes { get; }

        /// <summary>The Office application object the add-in is loaded in; set by the host before Start.</summary>
        public object HostApplication { get; set; }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected T GetHostItem<T>(Type type, string cookie) => (T)HostApplication;

        protected virtual void Initialize() { }

        protected virtual void FinishInitialization() => OnStartup();

        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);

        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);

        protected virtual object RequestComAddInAutomationService() => null;

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject() => null;

        protected virtual IRibbonExtension[] CreateRibbonObjects() => new IRibbonExtension[0];

        /// <summary>Office's load sequence: initialize, then the start-up (Startup event).</summary>
        public void Start()
        {
            Initialize();
            FinishInitialization();
        }

        public void Stop()
        {
            OnShutdown();
            Dispose();
        }

        public object GetAutomationObject() => RequestComAddInAutomationService();

        public IRibbonExtensibility GetRibbonExtensibility() => CreateRibbonExtensibilityObject();

        public IRibbonExtension[] GetRibbonObjects() => CreateRibbonObjects();

        public virtual void Dispose() => CustomTaskPanes.Dispose();
    }
}
