// Stand-in for Word's application object (Microsoft.Office.Interop.Word): the open documents, the active one and
// its selection, the undo record, and the application events. Its window (ApplicationWindow) is what a user touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools;

namespace Microsoft.Office.Interop.Word
{
    public class Application : ApplicationEvents4_Event, IServiceProvider
    {
        private readonly List<Document> documents = new List<Document>();
        private Document activeDocument;
        private ApplicationWindow window;
        private string caption = "Word";

        public Application()
        {
            Documents = new Documents(this, documents);
        }

        public event ApplicationEvents4_DocumentChangeEventHandler DocumentChange;

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;

        public event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;

        internal event Action TaskPanesChanged;

        internal event Action ContentChanged;

        internal event Action<Document, Range> ScrollRequested;

        public Documents Documents { get; }

        public Document ActiveDocument => activeDocument;

        public Selection Selection => activeDocument?.ActiveWindow.Selection;

        public UndoRecord UndoRecord { get; } = new UndoRecord();

        public string Caption
        {
            get => caption;
            set
            {
                caption = value;
                OnContentChanged();
            }
        }

        public bool DisplayRecentFiles { get; set; } = true;

        /// <summary>
        /// Fixed here. Word reports the version that is installed.
        /// </summary>
        public string Version => "16.0";

        public ApplicationWindow Window => window ?? (window = new ApplicationWindow(this));

        /// <summary>Every task pane of every add-in, visible or not.</summary>
        internal IEnumerable<CustomTaskPane> TaskPanes => TaskPaneCollections.SelectMany(c => c).ToList();

        internal List<CustomTaskPaneCollection> TaskPaneCollections { get; } = new List<CustomTaskPaneCollection>();

        public void Activate()
        {
            window?.Activate();
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(Application) ? this : null;
        }

        internal Document Open(string fileName)
        {
            var fullName = System.IO.Path.GetFullPath(fileName);
            var document = documents.FirstOrDefault(d => d.FullName == fullName);
            if (document != null)
            {
                Activate(document);
                return document;
            }
            document = new Document(this, fullName, System.IO.File.ReadAllBytes(fullName));
            documents.Add(document);
            activeDocument = document;
            OnContentChanged();
            Raise(() => DocumentOpen?.Invoke(document));
            Raise(() => DocumentChange?.Invoke());
            return document;
        }

        internal Document Add()
        {
            int number = 1;
            while (documents.Any(d => d.FullName == "Document" + number))
                number++;
            var document = new Document(this, "Document" + number, Document.Blank());
            documents.Add(document);
            activeDocument = document;
            OnContentChanged();
            Raise(() => DocumentChange?.Invoke());
            return document;
        }

        internal void Activate(Document document)
        {
            if (activeDocument == document)
                return;
            activeDocument = document;
            OnContentChanged();
            Raise(() => DocumentChange?.Invoke());
        }

        internal void Closed(Document document)
        {
            documents.Remove(document);
            if (activeDocument == document)
                activeDocument = documents.LastOrDefault();
            OnContentChanged();
            Raise(() => DocumentChange?.Invoke());
        }

        internal bool BeforeSave(Document document)
        {
            // SaveAsUI is always false here, and a handler's change to it is dropped. Word passes
            // true when the Save As dialog will be shown.
            bool saveAsUI = false;
            bool cancel = false;
            Raise(() => DocumentBeforeSave?.Invoke(document, ref saveAsUI, ref cancel));
            return !cancel;
        }

        /// <summary>Word raises its events through COM, which keeps an add-in handler's exception from the code that
        /// caused the event; it is only reported.</summary>
        internal static void Raise(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("An add-in's event handler failed: " + ex);
            }
        }

        internal void OnTaskPanesChanged()
        {
            TaskPanesChanged?.Invoke();
        }

        internal void OnContentChanged()
        {
            ContentChanged?.Invoke();
        }

        internal void OnScrollRequested(Document document, Range range)
        {
            ScrollRequested?.Invoke(document, range);
        }
    }

    public class Documents : IEnumerable
    {
        private readonly Application application;
        private readonly List<Document> documents;

        internal Documents(Application application, List<Document> documents)
        {
            this.application = application;
            this.documents = documents;
        }

        public int Count => documents.Count;

        public Document Open(object FileName)
        {
            return application.Open((string)FileName);
        }

        public Document Add()
        {
            return application.Add();
        }

        public IEnumerator GetEnumerator() => documents.ToList().GetEnumerator();
    }

    public class UndoRecord
    {
        private int level;

        internal bool IsRecordingCustomRecord => level > 0;

        /// <summary>Changes a document takes while a custom record is open are undone together.</summary>
        internal int Generation { get; private set; }

        /// <summary>
        /// Name is ignored here. Word shows it as the label of the undo entry.
        /// </summary>
        public void StartCustomRecord(string Name)
        {
            if (level++ == 0)
                Generation++;
        }

        public void EndCustomRecord()
        {
            if (level > 0)
                level--;
        }
    }
}
