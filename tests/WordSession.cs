using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZALBEFEN.Addins.WindowsWordAddin.Panes;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    /// <summary>
    /// One Word stand-in with the add-in loaded by the host example's AddinLoader, on a UI thread of its own, and
    /// the service stand-in on 127.0.0.1. Word starts with the sample contract open while the service is not yet up
    /// and nobody is signed in; the session then starts the service and signs in as alice on the ribbon, as a user does.
    /// </summary>
    public sealed class WordSession : IDisposable
    {
        public const string Alice = "alice@example.com";

        private readonly Thread uiThread;
        private Process service;

        public WordSession()
        {
            Root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(Root.FullName, "WordAddin.slnx")))
                Root = Root.Parent;
            WorkFolder = Path.Combine(Path.GetTempPath(), "wordaddin-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkFolder);

            var ready = new ManualResetEventSlim();
            uiThread = new Thread(() =>
            {
                Application = new Word.Application();
                Application.Documents.Open(CopySample());
                WordHost.AddinLoader.Load(Application);
                Application.Window.Show();
                ready.Set();
                System.Windows.Forms.Application.Run();
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            ready.Wait();
            Window = Application.Window;
            OfflineStartLog = Log;
            StartService();

            Run(() => Window.ClickRibbonButton("SignIn"), SignIn(Alice));
            Pump(5500);
        }

        public DirectoryInfo Root { get; }

        public string WorkFolder { get; }

        public Word.Application Application { get; private set; }

        public Word.ApplicationWindow Window { get; }

        public string OfflineStartLog { get; }

        public static string LogFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SmartCon", "SmartCon.log");

        public string Log => File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";

        public SmartconPane Pane => (SmartconPane)Ui(() => Window.FindTaskPane("SmartCon")?.Control);

        public string CopySample(string name = null)
        {
            var path = Path.Combine(WorkFolder, name ?? Guid.NewGuid().ToString("N") + ".docx");
            File.Copy(Path.Combine(Root.FullName, "example", "sample-contract.docx"), path, true);
            return path;
        }

        /// <summary>Opens a fresh copy of the sample contract, as the window's Open does.</summary>
        public Word.Document OpenSample()
        {
            var path = CopySample();
            return Ui(() => Application.Documents.Open(path));
        }

        public T Ui<T>(Func<T> func) => (T)Window.Invoke(func);

        public void Ui(Action action) => Window.Invoke(action);

        /// <summary>Lets the UI thread run its timers for a while.</summary>
        public void Pump(int milliseconds) => Thread.Sleep(milliseconds);

        /// <summary>
        /// Runs an action on the UI thread, as a click does, and hands every dialog it opens to the answers in turn;
        /// an answer closes its dialog. Returns the texts of the dialogs answered.
        /// </summary>
        public List<string> Run(Action action, params Action<Form>[] answers)
        {
            var texts = new List<string>();
            var answered = new HashSet<Form>();
            var done = Window.BeginInvoke(action);
            var watch = Stopwatch.StartNew();

            while (!done.AsyncWaitHandle.WaitOne(150)) {
                // Read from this thread: the sign-in prompt runs on a thread of its own while the UI thread waits for it
                var dialog = OpenDialogs().FirstOrDefault(f => !answered.Contains(f));
                if (dialog == null) {
                    Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "The action did not end");
                    continue;
                }

                answered.Add(dialog);
                var answer = texts.Count < answers.Length ? answers[texts.Count] : null;
                dialog.Invoke((Action)(() =>
                {
                    // Mono may show a dialog before its Load has run
                    System.Windows.Forms.Application.DoEvents();
                    AwaitFolderRead(dialog);
                    texts.Add(dialog.Text + ": " + string.Join(" ", AllControls(dialog).OfType<Label>().Select(l => l.Text)) + MessageText(dialog));
                    if (answer != null)
                        answer(dialog);
                    else
                        dialog.Close();
                }));
            }

            Window.EndInvoke(done);
            Assert.True(texts.Count >= answers.Length, "Expected dialogs did not open: " + string.Join(" | ", texts));
            return texts;
        }

        private static List<Form> OpenDialogs()
        {
            try {
                return System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList();
            } catch (InvalidOperationException) {
                return new List<Form>();
            }
        }

        /// <summary>
        /// Clicks the middle of the control with the mouse, as a user does, and lets the UI thread handle the click for a
        /// while; the dialogs it opens go to the answers, as with Run.
        /// </summary>
        public List<string> Click(Control control, params Action<Form>[] answers) => Click(control, new Point(control.Width / 2, control.Height / 2), answers);

        /// <summary>Clicks with the mouse at a point given in the control's coordinates, as Click does.</summary>
        public List<string> Click(Control control, Point at, params Action<Form>[] answers) => Run(() =>
        {
            MouseClick(control, at);
            DoEvents(800);
        }, answers);

        private static void MouseClick(Control control, Point at)
        {
            var point = control.PointToScreen(at);
            Process.Start(new ProcessStartInfo("xdotool", $"mousemove {point.X} {point.Y} click 1") { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>Handles the UI thread's messages for a while, from the UI thread.</summary>
        public static void DoEvents(int milliseconds)
        {
            var until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until) {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Signs out, then in as the account; signing in over a session keeps the old token for ten minutes.</summary>
        public void SignInAs(string account)
        {
            Run(() => Window.ClickRibbonButton("SignOut"));
            Run(() => Window.ClickRibbonButton("SignIn"), SignIn(account));
        }

        /// <summary>
        /// Waits until Mono's file dialog has read its folder: its reading thread calls back into the dialog and ends the
        /// process when the dialog is already gone. Other dialogs go on at once.
        /// </summary>
        public static void AwaitFolderRead(Form dialog)
        {
            if (!(dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog) is FileDialog fileDialog))
                return;
            var folders = typeof(FileDialog).GetField("vfs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fileDialog);
            ((Thread)folders.GetType().GetField("worker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(folders))?.Join();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>A message box's text: Mono draws it, so no label holds it.</summary>
        public static string MessageText(Form box) => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);

        /// <summary>Clicks the dialog's button with this text.</summary>
        public static Action<Form> Press(string buttonText) => form => AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText).PerformClick();

        /// <summary>Clicks the dialog's button with this text with the mouse.</summary>
        public static Action<Form> PressWithMouse(string buttonText) => form =>
        {
            var button = AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText);
            MouseClick(button, new Point(button.Width / 2, button.Height / 2));
        };

        /// <summary>Answers the sign-in prompt with an account name.</summary>
        public static Action<Form> SignIn(string account) => form =>
        {
            AllControls(form).First(c => c.Name == "AccountName").Text = account;
            form.AcceptButton.PerformClick();
        };

        public static IEnumerable<Control> AllControls(Control root)
        {
            foreach (Control child in root.Controls) {
                yield return child;
                foreach (var grandChild in AllControls(child))
                    yield return grandChild;
            }
        }

        public static T Find<T>(Control root, string name) where T : Control => AllControls(root).OfType<T>().First(c => c.Name == name);

        /// <summary>Chooses an action of the pane's action list and returns the control it shows.</summary>
        public Control ShowAction(ActionListItemType type, params Action<Form>[] answers)
        {
            Control shown = null;
            Run(() =>
            {
                var list = Find<ComboBox>(Pane, "ActionList");
                list.SelectedItem = list.Items.Cast<ActionListItem>().First(i => i.ItemType == type);
            }, answers);
            Pump(600);
            Ui(() => shown = Find<Panel>(Pane, "ActionContainer").Controls.Cast<Control>().FirstOrDefault());
            return shown;
        }

        public void StopService()
        {
            if (service != null && !service.HasExited) {
                service.Kill();
                service.WaitForExit();
            }
        }

        /// <summary>Runs the steps while the service stand-in is down, as when the network fails, then starts it again.</summary>
        public void WhileServiceIsDown(Action steps)
        {
            StopService();
            try {
                steps();
            } finally {
                StartService();
            }
        }

        public void StartService()
        {
            var folder = Path.Combine(Root.FullName, "stubs", "Service", "bin", "Debug", "net48");
            service = Process.Start(new ProcessStartInfo("mono", "ContractService.exe") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true });
            service.BeginOutputReadLine();
            var watch = Stopwatch.StartNew();
            while (true) {
                try {
                    new WebClient().DownloadString(ConfigurationManager.AppSettings["Service.BaseAddress"] + "addin/applicationstate");
                    return;
                } catch (WebException) when (watch.Elapsed < TimeSpan.FromSeconds(30)) {
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            try {
                Window.BeginInvoke((Action)(() => System.Windows.Forms.Application.ExitThread()));
                uiThread.Join(5000);
            } finally {
                StopService();
            }
        }
    }

    [CollectionDefinition("Word")]
    public class WordCollection : ICollectionFixture<WordSession>
    {
    }
}
