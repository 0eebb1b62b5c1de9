// Stand-in for Word's window, the part of Word a user touches: the ribbon (Open and Save, and the buttons of the
// ribbon XML an add-in returns, whose callbacks are called on the add-in's ribbon object), the active document's text
// with its selection, its content controls as fields (entering and leaving one fires the content-control events), and
// the visible custom task panes docked beside the document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;

namespace Microsoft.Office.Interop.Word
{
    public class ApplicationWindow : Form
    {
        private readonly Application application;
        private readonly TabControl ribbonTabs = new TabControl { Dock = DockStyle.Top, Height = 84 };
        /// <summary>
        /// Read-only here: the text cannot be typed into as in Word. Content controls change only
        /// through the side fields, and other text only through the add-in's code.
        /// </summary>
        private readonly RichTextBox documentView = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White, Font = new System.Drawing.Font("Calibri", 11f) };
        private readonly FlowLayoutPanel fieldsPanel = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 280, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(6) };
        private readonly Panel documentArea = new Panel { Dock = DockStyle.Fill };
        private readonly Label statusLabel = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly List<Panel> paneContainers = new List<Panel>();
        private readonly Dictionary<string, Control> fields = new Dictionary<string, Control>();
        private readonly List<XElement> ribbonElements = new List<XElement>();
        private object ribbon;
        private Document shownDocument;
        private bool updating;
        private bool refreshPending;
        private readonly Queue<Action> laterActions = new Queue<Action>();
        private readonly Timer laterTimer = new Timer { Interval = 20 };

        /// <summary>
        /// Mono's engine-less WebBrowser forgets it was set up once any WebBrowser is disposed (its list of bound
        /// browsers stays empty), and a live one then throws when its form is disabled, as every modal dialog does.
        /// A placeholder entry in that list keeps it set up for the add-ins' WebBrowsers.
        /// </summary>
        static ApplicationWindow()
        {
            var bound = Type.GetType("Mono.NullBrowser.Base, Mono.WebBrowser")?.GetField("boundControls", BindingFlags.NonPublic | BindingFlags.Static);
            ((System.Collections.Hashtable)bound?.GetValue(null))?.Add(new object(), null);

            // Word reports an exception that an add-in's control handler doesn't catch, and goes on.
            System.Windows.Forms.Application.ThreadException += (s, e) =>
            {
                Console.Error.WriteLine("An add-in's control handler failed: " + e.Exception);
                MessageBox.Show("An add-in failed: " + e.Exception.Message, "Microsoft Word", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
        }

        internal ApplicationWindow(Application application)
        {
            this.application = application;
            Name = "WordWindow";
            Size = new Size(1200, 800);

            // The built-in Home tab has only Open and Save. Word's Home tab holds its clipboard,
            // font and paragraph commands.
            var home = new TabPage("Home") { Name = "Home" };
            var homeButtons = new FlowLayoutPanel { Dock = DockStyle.Fill };
            var open = new Button { Name = "FileOpen", Text = "Open", AutoSize = true };
            open.Click += (s, e) => ShowOpenDialog();
            var save = new Button { Name = "FileSave", Text = "Save", AutoSize = true };
            save.Click += (s, e) => Run(() => application.ActiveDocument?.Save());
            homeButtons.Controls.Add(open);
            homeButtons.Controls.Add(save);
            home.Controls.Add(homeButtons);
            ribbonTabs.TabPages.Add(home);

            documentArea.Controls.Add(documentView);
            documentArea.Controls.Add(fieldsPanel);
            Controls.Add(documentArea);
            Controls.Add(statusLabel);
            Controls.Add(ribbonTabs);

            documentView.SelectionChanged += (s, e) => DocumentViewSelectionChanged();
            laterTimer.Tick += (s, e) =>
            {
                if (MouseButtons != MouseButtons.None)
                    return;
                laterTimer.Stop();
                while (laterActions.Count > 0)
                    Run(laterActions.Dequeue());
            };
            application.ContentChanged += ScheduleRefresh;
            application.TaskPanesChanged += ScheduleRefresh;
            application.ScrollRequested += (document, range) =>
            {
                if (document == application.ActiveDocument)
                    ShowRange(range.Start, range.End);
            };
            Load += (s, e) =>
            {
                documentView.Clear();
                RefreshView();
            };
            RefreshView();
        }

        /// <summary>The content control the cursor is in, or null.</summary>
        public ContentControl CurrentContentControl { get; private set; }

        /// <summary>Enters a content control, as clicking into it does: leaves the current one first, then fires the
        /// document's ContentControlOnEnter and the extended control's Entering.</summary>
        public void EnterContentControl(ContentControl contentControl)
        {
            if (CurrentContentControl != null && CurrentContentControl.ID == contentControl.ID)
                return;
            if (!ExitContentControl())
                return;
            CurrentContentControl = contentControl;
            contentControl.Parent.RaiseEnter(contentControl);
            ScheduleRefresh();
        }

        /// <summary>Leaves the current content control: fires ContentControlOnExit and the extended control's
        /// Exiting/Validated. False (the cursor stays in the control) when a handler cancels.</summary>
        public bool ExitContentControl()
        {
            var contentControl = CurrentContentControl;
            if (contentControl == null)
                return true;
            if (!application.Documents.Cast<Document>().Contains(contentControl.Parent))
            {
                CurrentContentControl = null;
                return true;
            }
            if (!contentControl.Parent.RaiseExit(contentControl))
                return false;
            CurrentContentControl = null;
            ScheduleRefresh();
            return true;
        }

        /// <summary>Loads an add-in's ribbon: a tab per &lt;tab&gt; of its XML with a button per &lt;button&gt;
        /// (Name = the button's id), then calls the onLoad callback with the ribbon's IRibbonUI.</summary>
        public void LoadRibbon(IRibbonExtensibility ribbonExtensibility)
        {
            ribbon = ribbonExtensibility;
            var customUI = XDocument.Parse(ribbonExtensibility.GetCustomUI("Microsoft.Word.Document")).Root;
            foreach (var tab in customUI.Descendants().Where(e => e.Name.LocalName == "tab"))
            {
                var tabId = (string)tab.Attribute("id") ?? (string)tab.Attribute("idMso");
                var page = new TabPage((string)tab.Attribute("label") ?? tabId) { Name = tabId };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
                // Only button elements become controls. Groups are flattened, and images, sizes,
                // other control kinds and get-callbacks such as getLabel are ignored, all of which
                // Office renders or calls.
                foreach (var element in tab.Descendants().Where(e => e.Name.LocalName == "button"))
                {
                    var id = (string)element.Attribute("id");
                    var button = new Button { Name = id, Text = (string)element.Attribute("label") ?? id, AutoSize = true };
                    button.Click += (s, e) => Run(() => ClickRibbonButton(id));
                    ribbonElements.Add(element);
                    buttons.Controls.Add(button);
                }
                page.Controls.Add(buttons);
                ribbonTabs.TabPages.Add(page);
            }
            var onLoad = (string)customUI.Attribute("onLoad");
            if (onLoad != null)
                Callback(onLoad, new RibbonUI(this));
        }

        /// <summary>Calls the button's onAction callback on the ribbon object, as clicking the button does.</summary>
        public void ClickRibbonButton(string id)
        {
            var element = ribbonElements.First(e => (string)e.Attribute("id") == id);
            Callback((string)element.Attribute("onAction"), new RibbonControl());
        }

        public CustomTaskPane FindTaskPane(string title)
        {
            return application.TaskPanes.FirstOrDefault(p => p.Title == title);
        }

        internal void RefreshView()
        {
            refreshPending = false;
            updating = true;
            try
            {
                var document = application.ActiveDocument;
                Text = (document == null ? "" : document.Name + " - ") + application.Caption;
                if (CurrentContentControl != null && CurrentContentControl.Parent != document)
                    CurrentContentControl = null;
                var text = document == null ? "" : document.Content.Text.Replace('\r', '\n').Replace('\x0B', '\n');
                if (documentView.Text != text)
                {
                    documentView.Text = text;
                    ColorContentControls(document);
                }
                if (document != null)
                {
                    var selection = document.ActiveWindow.Selection;
                    if (documentView.SelectionStart != selection.Start || documentView.SelectionLength != selection.End - selection.Start)
                        documentView.Select(selection.Start, selection.End - selection.Start);
                }
                RefreshFields(document);
                RefreshPanes();
            }
            finally
            {
                updating = false;
            }
        }

        private void ColorContentControls(Document document)
        {
            if (document == null)
                return;
            var map = document.Map();
            foreach (var span in map.Spans.Where(s => s.Key is DocumentFormat.OpenXml.Wordprocessing.SdtElement).Select(s => s.Value))
            {
                documentView.Select(span.Start, span.End - span.Start);
                documentView.SelectionColor = Color.RoyalBlue;
            }
        }

        /// <summary>
        /// Content controls are edited as a list of fields beside the text, not in place as in
        /// Word. A field's value is written to the control's range only when the field loses focus,
        /// through the Leave handler made in MakeField.
        /// </summary>
        private void RefreshFields(Document document)
        {
            var controls = document == null ? new List<ContentControl>() : document.ScanControls();
            if (document != shownDocument || !controls.Select(c => c.ID).SequenceEqual(fields.Keys))
            {
                shownDocument = document;
                fieldsPanel.Controls.Clear();
                foreach (var field in fields.Values)
                    field.Dispose();
                fields.Clear();
                foreach (var contentControl in controls)
                {
                    var title = contentControl.Title.Length > 0 ? contentControl.Title : contentControl.Tag.Length > 0 ? contentControl.Tag : "Content control " + contentControl.ID;
                    fieldsPanel.Controls.Add(new Label { Text = title, AutoSize = true, Margin = new Padding(3, 8, 3, 0) });
                    var field = MakeField(contentControl);
                    fields[contentControl.ID] = field;
                    fieldsPanel.Controls.Add(field);
                }
            }
            foreach (var contentControl in controls)
            {
                var field = fields[contentControl.ID];
                var value = contentControl.ShowingPlaceholderText ? "" : contentControl.Range.Text;
                if (field is ComboBox combo)
                {
                    var entries = contentControl.DropdownListEntries.Cast<ContentControlListEntry>().Select(e => e.Text).ToArray();
                    if (!combo.Items.Cast<string>().SequenceEqual(entries))
                    {
                        combo.Items.Clear();
                        combo.Items.AddRange(entries);
                    }
                    int index = Array.IndexOf(entries, value);
                    if (combo.DropDownStyle == ComboBoxStyle.DropDownList || index >= 0)
                    {
                        if (combo.SelectedIndex != index)
                            combo.SelectedIndex = index;
                    }
                    else if (combo.Text != value)
                    {
                        combo.Text = value;
                    }
                }
                else if (field.Text != value.Replace("\r", Environment.NewLine))
                {
                    field.Text = value.Replace("\r", Environment.NewLine);
                }
                field.BackColor = CurrentContentControl?.ID == contentControl.ID ? Color.LightYellow : SystemColors.Window;
            }
        }

        private Control MakeField(ContentControl contentControl)
        {
            Control field;
            var type = contentControl.Type;
            if (type == WdContentControlType.wdContentControlDropdownList || type == WdContentControlType.wdContentControlComboBox)
            {
                var combo = new ComboBox { DropDownStyle = type == WdContentControlType.wdContentControlDropdownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
                combo.SelectionChangeCommitted += (s, e) =>
                {
                    if (updating || combo.SelectedIndex < 0 || contentControl.LockContents)
                        return;
                    Run(() => contentControl.DropdownListEntries[combo.SelectedIndex + 1].Select());
                };
                field = combo;
            }
            else
            {
                field = new TextBox { Multiline = type == WdContentControlType.wdContentControlRichText, Height = type == WdContentControlType.wdContentControlRichText ? 60 : 23, ReadOnly = contentControl.LockContents };
            }
            field.Name = "ContentControl" + contentControl.ID;
            field.Width = 250;
            field.Enter += (s, e) => Later(() =>
            {
                if (contentControl.Parent == application.ActiveDocument)
                    EnterContentControl(contentControl);
            });
            field.Leave += (s, e) =>
            {
                if (updating)
                    return;
                var value = field.Text.Replace(Environment.NewLine, "\r");
                Later(() =>
                {
                    if (contentControl.Parent != application.ActiveDocument)
                        return;
                    var current = contentControl.ShowingPlaceholderText ? "" : contentControl.Range.Text;
                    if (!(field is ComboBox combo && combo.DropDownStyle == ComboBoxStyle.DropDownList) && !contentControl.LockContents && value != current)
                        contentControl.Range.Text = value;
                    ExitContentControl();
                });
            };
            return field;
        }

        private void RefreshPanes()
        {
            var visible = application.TaskPanes.Where(p => p.Visible).ToList();
            if (paneContainers.Select(c => c.Tag).SequenceEqual(visible) && paneContainers.Zip(visible, (c, p) => c.Width == p.Width).All(x => x))
                return;
            foreach (var container in paneContainers)
            {
                container.Controls.Clear();
                Controls.Remove(container);
                container.Dispose();
            }
            paneContainers.Clear();
            foreach (var pane in visible)
            {
                // Every visible pane is docked on the right at its width here. Office's custom
                // task panes can also float or dock left, top or bottom.
                var container = new Panel { Dock = DockStyle.Right, Width = pane.Width, Tag = pane, Name = "TaskPane" + pane.Title };
                var title = new Label { Dock = DockStyle.Top, Text = pane.Title, Height = 22, Font = new System.Drawing.Font(Font, FontStyle.Bold) };
                pane.Control.Dock = DockStyle.Fill;
                container.Controls.Add(pane.Control);
                container.Controls.Add(title);
                Controls.Add(container);
                paneContainers.Add(container);
            }
            // Docking goes from the last control to the first: ribbon, status line, panes, then the document.
            statusLabel.SendToBack();
            ribbonTabs.SendToBack();
            documentArea.BringToFront();
        }

        private void ScheduleRefresh()
        {
            if (!IsHandleCreated || IsDisposed)
            {
                if (!IsDisposed)
                    RefreshView();
                return;
            }
            if (refreshPending)
                return;
            refreshPending = true;
            BeginInvoke(new Action(RefreshView));
        }

        private void DocumentViewSelectionChanged()
        {
            var document = application.ActiveDocument;
            if (updating || document == null)
                return;
            int start = documentView.SelectionStart;
            int end = start + documentView.SelectionLength;
            updating = true;
            try
            {
                document.ActiveWindow.Selection.SetRange(start, end);
            }
            finally
            {
                updating = false;
            }
            var map = document.Map();
            var inside = document.ScanControls().LastOrDefault(c => map.Spans.TryGetValue(c.Element, out var span) && span.Start <= start && end <= span.End && span.End > span.Start);
            Later(() =>
            {
                if (document != application.ActiveDocument)
                    return;
                if (inside != null)
                    EnterContentControl(inside);
                else
                    ExitContentControl();
            });
        }

        private void ShowRange(int start, int end)
        {
            RefreshView();
            updating = true;
            try
            {
                documentView.Select(start, end - start);
                documentView.ScrollToCaret();
            }
            finally
            {
                updating = false;
            }
        }

        private void ShowOpenDialog()
        {
            // Only .docx files can be picked here. Word also opens other formats.
            using (var dialog = new OpenFileDialog { Filter = "Word documents|*.docx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Run(() => application.Documents.Open(dialog.FileName));
            }
        }

        /// <summary>Runs what a user's action starts; an error is shown in the status line (Word shows add-in errors
        /// without stopping).</summary>
        private void Run(Action action)
        {
            try
            {
                action();
                statusLabel.Text = "";
            }
            catch (Exception ex)
            {
                var error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                statusLabel.Text = error.Message;
                Console.Error.WriteLine(error);
            }
        }

        /// <summary>Runs what entering or leaving a content control starts once the click or key that moved the cursor
        /// is handled and the mouse buttons are up: the content-control handlers may reopen the document, which replaces
        /// the fields.</summary>
        private void Later(Action action)
        {
            laterActions.Enqueue(action);
            laterTimer.Start();
        }

        /// <summary>
        /// Finds the callback by name among the ribbon object's public instance methods and passes
        /// the arguments as given. A button without onAction makes the lookup fail here, where
        /// Office simply does nothing on the click.
        /// </summary>
        private void Callback(string name, params object[] arguments)
        {
            var method = ribbon.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance) ?? throw new MissingMethodException(ribbon.GetType().FullName, name);
            try
            {
                method.Invoke(ribbon, arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        private sealed class RibbonUI : IRibbonUI
        {
            private readonly ApplicationWindow window;

            internal RibbonUI(ApplicationWindow window)
            {
                this.window = window;
            }

            /// <summary>
            /// Finds only a tab page named by an id or idMso from the loaded XML, or "Home". Office
            /// activates any built-in tab by its idMso.
            /// </summary>
            public void ActivateTabMso(string ControlID) => window.ribbonTabs.SelectedTab = window.ribbonTabs.TabPages[ControlID];
        }

        /// <summary>
        /// Carries no Id, Context or Tag, unlike the control Office passes to a callback.
        /// </summary>
        private sealed class RibbonControl : IRibbonControl
        {
        }
    }
}
