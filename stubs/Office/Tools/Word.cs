// Stand-in for the add-in runtime's Word host items (Microsoft.Office.Tools.Word): the factory behind
// Globals.Factory, the extended document it returns for a Word document, and extended content controls whose
// Entering/Exiting/Validated events fire when the Word stand-in's window enters or leaves the content control.
using System;
using System.Collections.Generic;
using System.Linq;
using WordInterop = Microsoft.Office.Interop.Word;

namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Factory
    {
        public Document GetVstoObject(WordInterop.Document document)
        {
            return document.Extended ?? (document.Extended = new Document());
        }
    }

    public class Document
    {
        internal Document()
        {
            Controls = new ControlCollection();
        }

        public ControlCollection Controls { get; }
    }

    public class ControlCollection
    {
        private readonly List<ContentControl> controls = new List<ContentControl>();

        internal ControlCollection()
        {
        }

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
    }

    public delegate void ContentControlEnteringEventHandler(object sender, ContentControlEnteringEventArgs e);

    public delegate void ContentControlExitingEventHandler(object sender, ContentControlExitingEventArgs e);

    public class ContentControlEnteringEventArgs : EventArgs
    {
    }

    public class ContentControlExitingEventArgs : EventArgs
    {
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

        public event EventHandler Validated;

        internal WordInterop.ContentControl InnerObject { get; }

        public string Name { get; }

        public WordInterop.Range Range => InnerObject.Range;

        public bool ShowingPlaceholderText => InnerObject.ShowingPlaceholderText;

        public WordInterop.BuildingBlock PlaceholderText => InnerObject.PlaceholderText;

        /// <summary>
        /// Only a setter here. The VSTO content control's Tag can also be read.
        /// </summary>
        public string Tag
        {
            set => InnerObject.Tag = value;
        }

        internal void OnEntering()
        {
            Entering?.Invoke(this, new ContentControlEnteringEventArgs());
        }

        internal void OnExiting()
        {
            Exiting?.Invoke(this, new ContentControlExitingEventArgs());
            Validated?.Invoke(this, EventArgs.Empty);
        }
    }
}
