// Stand-in for the add-in runtime (Microsoft.Office.Tools): the base class of an add-in, the factory that makes its
// collections, custom task panes (shown docked beside the document in the Word stand-in's window) and smart tags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using WordInterop = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase : IEntryPoint
    {
        private readonly IServiceProvider serviceProvider;

        protected AddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        /// <summary>
        /// Always null here. In a loaded VSTO add-in it gives the runtime's cached-data provider.
        /// </summary>
        protected ICachedDataProvider DataHost => null;

        internal WordInterop.Application HostApplication => (WordInterop.Application)serviceProvider.GetService(typeof(WordInterop.Application));

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return null;
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnShutdown()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }

        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        void IEntryPoint.Initialize() => Initialize();

        void IEntryPoint.InitializeDataBindings() => InitializeDataBindings();

        IRibbonExtensibility IEntryPoint.CreateRibbonExtensibilityObject() => CreateRibbonExtensibilityObject();

        void IEntryPoint.FinishInitialization() => FinishInitialization();

        void IEntryPoint.OnShutdown() => OnShutdown();
    }

    public class Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new CustomTaskPaneCollection(((AddInBase)containerComponent).HostApplication);
        }

        public SmartTagCollection CreateSmartTagCollection(IServiceProvider serviceProvider, object hostItemProvider, string primaryCookie, string identifier, object containerComponent)
        {
            return new SmartTagCollection();
        }
    }

    public sealed class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>, IDisposable
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();
        private readonly WordInterop.Application application;

        internal CustomTaskPaneCollection(WordInterop.Application application)
        {
            this.application = application;
            application.TaskPaneCollections.Add(this);
        }

        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane(control, title, application);
            panes.Add(pane);
            application.OnTaskPanesChanged();
            return pane;
        }

        public bool Remove(CustomTaskPane customTaskPane)
        {
            var removed = panes.Remove(customTaskPane);
            if (removed)
            {
                application.OnTaskPanesChanged();
                customTaskPane.Control.Dispose();
            }
            return removed;
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
            foreach (var pane in panes.ToList())
                Remove(pane);
            application.TaskPaneCollections.Remove(this);
        }
    }

    public sealed class CustomTaskPane
    {
        private readonly WordInterop.Application application;
        private int width = 300;
        private bool visible;

        internal CustomTaskPane(UserControl control, string title, WordInterop.Application application)
        {
            Control = control;
            Title = title;
            this.application = application;
        }

        public UserControl Control { get; }

        public string Title { get; }

        public int Width
        {
            get => width;
            set
            {
                width = value;
                application.OnTaskPanesChanged();
            }
        }

        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value)
                    return;
                visible = value;
                application.OnTaskPanesChanged();
            }
        }
    }

    public sealed class SmartTagCollection : IDisposable
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }
}
