// Stand-in for the add-in runtime's Word host items (Microsoft.Office.Tools.Word): the factory behind
// Globals.Factory, the extended document it returns for a Word document, and extended content controls whose
// Entering/Exiting/Validated events fire when the Word stand-in's window enters or leaves the content control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WordInterop = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Factory
    {
        public Document GetVstoObject(WordInterop.Document document)
        {
            return document.Extended ?? (document.Extended = new Document(document));
        }
    }

    public class Document
    {
        internal Document(WordInterop.Document document)
        {
            InnerObject = document;
            Controls = new ControlCollection();
        }

        public WordInterop.Document InnerObject { get; }

        public ControlCollection Controls { get; }
    }

    public class ControlCollection
    {
        private readonly List<ContentControl> controls = new List<ContentControl>();

        internal ControlCollection()
        {
        }

        public int Count => controls.Count;

        public object this[string name] => controls.FirstOrDefault(c => c.Name == name) ?? throw new ArgumentOutOfRangeException(nameof(name), "No control named " + name);

        public object this[int index] => controls[index];

        public ContentControl AddContentControl(WordInterop.ContentControl contentControl, string name)
        {
            if (Contains(name))
                throw new ArgumentException("A control with the name " + name + " already exists.", nameof(name));
            var control = new ContentControl(contentControl, name);
            controls.Add(control);
            contentControl.Extended.Add(control);
            return control;
        }

        public bool Contains(string name) => controls.Any(c => c.Name == name);

        public bool Remove(string name)
        {
            var control = controls.FirstOrDefault(c => c.Name == name);
            if (control == null)
                return false;
            controls.Remove(control);
            control.InnerObject.Extended.Remove(control);
            return true;
        }
    }

    public delegate void ContentControlEnteringEventHandler(object sender, ContentControlEnteringEventArgs e);

    public delegate void ContentControlExitingEventHandler(object sender, ContentControlExitingEventArgs e);

    public class ContentControlEnteringEventArgs : EventArgs
    {
    }

    public class ContentControlExitingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ContentControl
    {
        internal ContentControl(WordInterop.ContentControl contentControl, string name)
        {
            InnerObject = contentControl;
            Name = name;
        }

        public event ContentControlEnteringEventHandler Entering;

        public event ContentControlExitingEventHandler Exiting;

        public event CancelEventHandler Validating;

        public event EventHandler Validated;

        public WordInterop.ContentControl InnerObject { get; }

        public string Name { get; }

        public WordInterop.Range Range => InnerObject.Range;

        public bool ShowingPlaceholderText => InnerObject.ShowingPlaceholderText;

        public WordInterop.BuildingBlock PlaceholderText => InnerObject.PlaceholderText;

        public string Tag
        {
            get => InnerObject.Tag;
            set => InnerObject.Tag = value;
        }

        public string Title
        {
            get => InnerObject.Title;
            set => InnerObject.Title = value;
        }

        internal void OnEntering()
        {
            Entering?.Invoke(this, new ContentControlEnteringEventArgs());
        }

        internal bool OnExiting()
        {
            var args = new ContentControlExitingEventArgs();
            Exiting?.Invoke(this, args);
            if (args.Cancel)
                return false;
            var validating = new CancelEventArgs();
            Validating?.Invoke(this, validating);
            if (validating.Cancel)
                return false;
            Validated?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
