/*
 * xUnit tests that work the sample document's content controls through a shared Word session and
 * check what the add-in does as a user enters, picks from and leaves them: a lookup list filled
 * from the service and its dependent field, a trigger that asks before replacing its bookmarked
 * clause, a service outage, a declined mandatory replacement, and a smart tag's round trip. Every
 * test that touches Word opens the sample first. The handlers passed to session.Run answer the
 * dialogs that come up, and the assertions count the list of dialogs it returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so no two tests in the Word collection
    /// drive the shared session at once.
    /// </summary>
    [Collection("Word")]
    public class ContentControlTests
    {
        private readonly WordSession session;

        public ContentControlTests(WordSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Matches on the name of the placeholder text's building block; First throws when no
        /// control has that name, which fails the test at once.
        /// </summary>
        private static Word.ContentControl Named(Word.Document document, string placeholderName) =>
            document.ContentControls.Cast<Word.ContentControl>().First(c => c.PlaceholderText.Name == placeholderName);

        /// <summary>Leaves the current control and lets the UI thread's timers run, as a user moving on does.</summary>
        private void LeaveAndWait()
        {
            session.Window.ExitContentControl();
            WordSession.DoEvents(800);
        }

        [Fact]
        public void EnteringALookupFillsItFromTheServiceAndLeavingItFillsTheDependentControl()
        {
            var document = session.OpenSample();
            // Entering, choosing and leaving all happen in one Ui call, so the dependent control
            // is read straight after ExitContentControl, with no wait in between.
            var flag = session.Ui(() =>
            {
                var vessel = Named(document, "VesselName");
                session.Window.EnterContentControl(vessel);
                var entries = vessel.DropdownListEntries.Cast<Word.ContentControlListEntry>().ToList();
                // The list is only checked after EnterContentControl, since entering the lookup is
                // what fills it.
                Assert.Equal(new[] { "MV Atlantic Dawn", "MV Baltic Trader", "MV Nordic Star" }, entries.Select(e => e.Text));
                entries.First(e => e.Text == "MV Baltic Trader").Select();
                session.Window.ExitContentControl();
                return Named(document, "VesselFlag").Range.Text;
            });
            // Denmark is the flag the lookup gives for MV Baltic Trader; choosing another vessel
            // would give another flag.
            Assert.Equal("Denmark", flag);
        }

        [Fact]
        public void ChangingATriggerAsksOnceThenReplacesTheClauseAndSelectsIt()
        {
            var document = session.OpenSample();
            var path = document.FullName;
            // Press("Yes") answers the confirmation; Assert.Single below proves that the add-in
            // asked only once, although the selection and the leaving both touch the trigger.
            var dialogs = session.Run(() =>
            {
                var area = Named(document, "TradingArea");
                session.Window.EnterContentControl(area);
                area.DropdownListEntries.Cast<Word.ContentControlListEntry>().First(e => e.Text == "Europe only").Select();
                LeaveAndWait();
            }, WordSession.Press("Yes"));

            Assert.Single(dialogs);
            session.Ui(() =>
            {
                // The active document is looked up again and matched by path rather than by
                // reference, because after the replacement a different Document object may be open
                // on the same file.
                var reopened = session.Application.ActiveDocument;
                Assert.Equal(path, reopened.FullName);
                Assert.Contains("Strait of Gibraltar", reopened.Bookmarks["Clause_TradingLimits"].Range.Text);
                // The new clause text is also the selection, which shows that the replaced clause
                // is selected.
                Assert.Contains("Strait of Gibraltar", session.Application.Selection.Range.Text);
            });
        }

        [Fact]
        public void LeavingATriggerByClickingIntoAnotherFieldReplacesTheClauseAndWordGoesOn()
        {
            var document = session.OpenSample();
            session.Pump(300);
            // Each content control shows up as a WinForms control named "ContentControl" plus its
            // ID; the trading area's control is a ComboBox.
            var fields = session.Ui(() => new[] { "TradingArea", "HireRate" }.Select(n => WordSession.Find<Control>(session.Window, "ContentControl" + Named(document, n).ID)).ToArray());
            var area = (ComboBox)fields[0];
            // The drop-down arrow, then "Europe only", the second entry of the list below the field
            session.Click(area, new Point(area.Width - 8, area.Height / 2));
            // The y offset is the middle of the second row under the field: with Height 21 and
            // ItemHeight 15 it is 21 + 45 / 2 + 1 = 21 + 22 + 1 = 44, inside the second row's 36
            // to 51.
            session.Click(area, new Point(area.Width / 2, area.Height + area.ItemHeight * 3 / 2 + 1));
            Assert.Equal("Europe only", session.Ui(() => Named(document, "TradingArea").Range.Text));

            // The dialog comes up while the mouse click moves focus, so it is answered with the
            // mouse as well.
            var dialogs = session.Click(fields[1], WordSession.PressWithMouse("Yes"));

            Assert.Single(dialogs);
            Assert.False(session.Ui(() => session.Window.IsDisposed));
            // The clause is read from the RichTextBox the window shows, which checks what the user
            // sees rather than the bookmark.
            Assert.Contains("Strait of Gibraltar", session.Ui(() => WordSession.AllControls(session.Window).OfType<RichTextBox>().First().Text));
        }

        [Fact]
        public void AReplacementTheServiceCannotMakeKeepsTheDocumentOpenAndSaysSo()
        {
            var document = session.OpenSample();
            var dialogs = new System.Collections.Generic.List<string>();
            // dialogs is assigned inside the lambda so that Run's result can leave
            // WhileServiceIsDown. Yes confirms the change and OK dismisses the error box that
            // follows, so two dialogs are expected in that order.
            session.WhileServiceIsDown(() => dialogs = session.Run(() =>
            {
                var area = Named(document, "TradingArea");
                session.Window.EnterContentControl(area);
                area.DropdownListEntries.Cast<Word.ContentControlListEntry>().First(e => e.Text == "Europe only").Select();
                LeaveAndWait();
            }, WordSession.Press("Yes"), WordSession.Press("OK")));

            Assert.Equal(2, dialogs.Count);
            Assert.StartsWith("Unable to update content related to this content-control", dialogs[1]);
            session.Ui(() =>
            {
                Assert.Same(document, session.Application.ActiveDocument);
                Assert.Equal("Europe only", Named(document, "TradingArea").Range.Text);
                // The cursor must be back to the default, not left in a busy state after the
                // failure.
                Assert.Equal(Cursors.Default, Cursor.Current);
            });
        }

        [Fact]
        public void ATagWithATableFilterReadsBackWithItsScopeTrackingAndFilter()
        {
            // Both flag values go through CreateTag and Parse, so TrackChanges is shown to survive
            // the round trip either way and not just by default.
            foreach (var track in new[] { false, true }) {
                var tag = Components.SmartTag.Parse(Components.SmartTag.CreateTag(Components.SmartTag.MandatoryType.No, "Vessels", "Name", "Local", track, "Tankers"));
                Assert.Equal(("Local", track, "Tankers"), (tag.Scope, tag.TrackChanges, tag.TableFilter));
            }
        }

        [Fact]
        public void DecliningAMandatoryReplacementUndoesTheChange()
        {
            var document = session.OpenSample();
            var dialogs = session.Run(() =>
            {
                var area = Named(document, "TradingArea");
                session.Window.EnterContentControl(area);
                area.DropdownListEntries.Cast<Word.ContentControlListEntry>().First(e => e.Text == "Baltic Sea only").Select();
                LeaveAndWait();
            }, WordSession.Press("No"));

            // The replacement is mandatory in the application state, so declining undoes the change
            Assert.Single(dialogs);
            // The clause still holds the original lowercase "worldwide" text, and the control
            // itself has gone back to "Worldwide".
            Assert.Contains("worldwide", session.Ui(() => document.Bookmarks["Clause_TradingLimits"].Range.Text));
            Assert.Equal("Worldwide", session.Ui(() => Named(document, "TradingArea").Range.Text));
        }
    }
}
