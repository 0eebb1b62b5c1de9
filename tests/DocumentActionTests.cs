/*
 * xUnit tests that open the sample document, show one action panel of the add-in's pane, fill in
 * its controls by name as a user would, and click its buttons, then check the written files, the
 * active document, its revisions and formatting, or the message boxes that were noted. Click pairs
 * each button press with one Note handler per expected message box, so an unexpected or missing
 * box fails the test. Choose sets the security group, then the template type, then the template,
 * in that order. Tests that sign in as another user or store a document undo that in a finally
 * block, so later tests in the shared session start from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using ZALBEFEN.Addins.WindowsWordAddin.Panes;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    [Collection("Word")]
    public class DocumentActionTests
    {
        private readonly WordSession session;

        public DocumentActionTests(WordSession session)
        {
            this.session = session;
        }

        private static T Find<T>(Control root, string name) where T : Control => WordSession.Find<T>(root, name);

        /// <summary>Notes a message box's caption and text (Mono draws the text, no label holds it), then closes it.</summary>
        private static Action<Form> Note(List<string> said) => box =>
        {
            // Messages are noted as "caption: text", so "Error: ..." means the caption was Error
            // and ": Please select ..." means an empty caption.
            said.Add(box.Text + ": " + WordSession.MessageText(box));
            box.Close();
        };

        /// <summary>Clicks a button as a user does and returns the message boxes expected; any other dialog fails the test.</summary>
        private List<string> Click(Control panel, string button, int boxes = 0)
        {
            var said = new List<string>();
            var control = session.Ui(() => Find<Button>(panel, button));
            // Every handler in the array appends to the same list. With boxes at 0 the array is
            // empty, so the click must raise no dialog at all.
            Assert.Equal(boxes, session.Run(() => control.PerformClick(), Enumerable.Repeat(Note(said), boxes).ToArray()).Count);
            return said;
        }

        /// <summary>Controls on a hidden tab page ignore clicks, so the page is chosen first, as a user does.</summary>
        private void ShowTab(Control panel, string tabs, string page) => session.Ui(() =>
        {
            var control = Find<TabControl>(panel, tabs);
            // The page is picked from TabPages by its name, which acts as the key.
            control.SelectedTab = control.TabPages[page];
        });

        private static string[] Authors(Word.Document document) => document.Revisions.Cast<Word.Revision>().Select(r => r.Author).Distinct().ToArray();

        private Control NewContract(string group, string template)
        {
            var panel = session.ShowAction(ActionListItemType.CreateContract);
            session.Ui(() => Choose(panel, group, template));
            return panel;
        }

        private static void Choose(Control panel, string group, string template)
        {
            var groups = Find<ComboBox>(panel, "ContractSecurityGroupList");
            groups.SelectedItem = groups.Items.Cast<ContractSecurityGroupModel>().First(g => g.Name == group);
            var types = Find<ComboBox>(panel, "TemplateTypeList");
            // The template type is the one whose Templates include the named template; First
            // throws if no type does.
            types.SelectedItem = types.Items.Cast<DownloadTemplateTypeViewModel>().First(t => t.Templates.Any(x => x.Name == template));
            var templates = Find<ComboBox>(panel, "TemplateList");
            // Clearing the selection first makes choosing the template a change of selection even
            // when it was already selected.
            templates.SelectedIndex = -1;
            templates.SelectedItem = templates.Items.Cast<DownloadTemplateViewModel>().First(x => x.Name == template);
        }

        [Fact]
        public void NewContractSavedLocallyIsWrittenAndOpenedAsAContract()
        {
            session.OpenSample();
            var panel = NewContract("Legal", "Time Charter");
            session.Ui(() => Find<TextBox>(panel, "NewContractOutputFolder").Text = session.WorkFolder);
            Click(panel, "CreateDocument");

            // The proposed file name is built from the group in parentheses, a hyphen and the
            // template name: "(Legal)-Time Charter.docx".
            var file = Path.Combine(session.WorkFolder, "(Legal)-Time Charter.docx");
            Assert.True(File.Exists(file));
            Assert.Equal(file, session.Ui(() => session.Application.ActiveDocument.FullName));
            // A newly created contract carries a GUID as its document identifier.
            Assert.True(Guid.TryParse(session.Ui(() => GlobalFunctions.GetDocumentIdentifier()), out _));
        }

        [Fact]
        public void NewContractForAGuestOfEveryGroupSaysSoAndNamesNoFileForAChosenTemplate()
        {
            session.OpenSample();
            try {
                session.SignInAs("erin@example.com");
                Control panel = null;
                var said = session.Run(() =>
                {
                    // The action is chosen from the ActionList combo inside Run, with a one-second
                    // DoEvents, because the error box appears while the panel loads and must be
                    // handled within Run.
                    var list = Find<ComboBox>(session.Pane, "ActionList");
                    list.SelectedItem = list.Items.Cast<ActionListItem>().First(i => i.ItemType == ActionListItemType.CreateContract);
                    panel = Find<Panel>(session.Pane, "ActionContainer").Controls.Cast<Control>().Single();
                    WordSession.DoEvents(1000);
                }, Note(new List<string>()));

                // The list given to Note is thrown away; the assertion reads what Run itself
                // returns.
                Assert.Equal(new[] { "Error: You are not assigned to any contract security groups granting create document rights" }, said);
                Assert.Empty(session.Run(() =>
                {
                    var templates = Find<ComboBox>(panel, "TemplateList");
                    // Resetting to -1 first makes choosing index 0 a real change of selection, and
                    // that change must raise no dialog.
                    templates.SelectedIndex = -1;
                    templates.SelectedIndex = 0;
                }));
                // No output file name is proposed for a user who belongs to no group with create
                // rights.
                Assert.Equal("", session.Ui(() => Find<TextBox>(panel, "NewContractOutputFileName").Text));
            } finally {
                // Signing back in as Alice in the finally block keeps the other user out of later
                // tests, even when an assertion fails.
                session.SignInAs(WordSession.Alice);
            }
        }

        [Fact]
        public void NewContractToStorageRefusesAnEmptyNameThenIsStoredOpenedAndTracked()
        {
            session.OpenSample();
            var panel = NewContract("Chartering", "Voyage Charter");
            ShowTab(panel, "tcStorageOption", "tpSmartConStorage");
            // The first click, with the storage name still empty, raises exactly one error box and
            // creates nothing.
            Assert.Equal(new[] { "Error: Please enter storage name" }, Click(panel, "CreateDocument", 1));

            // A GUID in the N format (32 hex digits, no hyphens) makes the storage name unique on
            // every run.
            var name = "Voyage " + Guid.NewGuid().ToString("N");
            session.Ui(() => Find<TextBox>(panel, "StorageName").Text = name);
            Click(panel, "CreateDocument");

            var document = session.Ui(() => session.Application.ActiveDocument);
            try {
                Assert.StartsWith("Voyage Charter_", document.Name);
                session.Ui(() =>
                {
                    // .Result blocks until the service answers; this happens inside the Ui call.
                    var stored = GatewayFunctions.GetFileFromDocumentKey(new StringObject { Identifier = GlobalFunctions.GetDocumentIdentifier() }).Result;
                    Assert.Equal(name, stored.StorageName);
                    // The stored contract has one version, and its tracking identifier is the one
                    // the open document carries.
                    Assert.Equal(stored.Versions.Single().StorageTrackingIdentifier, GlobalFunctions.GetStorageRevisionIdentifier());
                });
            } finally {
                // The folder of the stored copy is deleted in the finally block, so it is removed
                // even when an assertion fails.
                Directory.Delete(document.Path, true);
            }
        }

        [Fact]
        public void CompareDocumentsRefusesMissingInputsThenWritesTheResultPdfOfTheCurrentContent()
        {
            var document = session.OpenSample();
            var second = session.CopySample();
            var target = Path.Combine(session.WorkFolder, Guid.NewGuid().ToString("N") + ".pdf");
            var panel = session.ShowAction(ActionListItemType.CompareDocuments);

            // The second document is checked before the target PDF path, so each click below gets
            // past one more missing input.
            Assert.Equal(new[] { ": Please select the SmartCon document you wish to compare with" }, Click(panel, "ExecuteCompare", 1));
            session.Ui(() => Find<TextBox>(panel, "SecondarySmartConFile").Text = second);
            Assert.Equal(new[] { ": Please specify where the result PDF file should be stored" }, Click(panel, "ExecuteCompare", 1));
            session.Ui(() =>
            {
                Find<TextBox>(panel, "TargetFileName").Text = target;
                // Inserting "Draft " at the start makes the current content differ from the copy,
                // so the comparison finds exactly one paragraph on the current side only.
                document.Range(0, 0).InsertBefore("Draft ");
            });
            Assert.Equal(new[] { ": Compared PDF file created" }, Click(panel, "ExecuteCompare", 1));

            var pdf = File.ReadAllText(target);
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains("Comparison of Current document.docx and " + Path.GetFileName(second), pdf);
            // Raw PDF text escapes parentheses inside string literals with a backslash, so "(1)"
            // appears in the file as \(1\).
            Assert.Contains("Paragraphs only in Current document.docx \\(1\\)", pdf);
        }

        [Fact]
        public void SetRevisionsAuthorRefusesAnEmptyNameThenRenamesEveryTrackedChangeOfTheCurrentDocument()
        {
            var path = session.OpenSample().FullName;
            var panel = session.ShowAction(ActionListItemType.SetRevisionsAuthor);
            Assert.Equal(new[] { "Error: Please enter name of the author" }, Click(panel, "SetRevisionsAuthorName", 1));

            session.Ui(() =>
            {
                Find<TextBox>(panel, "RevisionsAuthorName").Text = "Northwind Legal";
                // With SaveToCurrentDocument checked, the open document itself is rewritten and
                // stays active at the same path.
                Find<CheckBox>(panel, "SaveToCurrentDocument").Checked = true;
            });
            Click(panel, "SetRevisionsAuthorName");

            Assert.Equal(path, session.Ui(() => session.Application.ActiveDocument.FullName));
            Assert.Equal(new[] { "Northwind Legal" }, session.Ui(() => Authors(session.Application.ActiveDocument)));
        }

        [Fact]
        public void SetRevisionsAuthorIntoAnOutputFileLeavesTheCurrentDocument()
        {
            var document = session.OpenSample();
            var output = Path.Combine(session.WorkFolder, Guid.NewGuid().ToString("N") + ".docx");
            var panel = session.ShowAction(ActionListItemType.SetRevisionsAuthor);
            session.Ui(() =>
            {
                Find<TextBox>(panel, "RevisionsAuthorName").Text = "Northwind Legal";
                Find<TextBox>(panel, "TargetFileName").Text = output;
            });
            Click(panel, "SetRevisionsAuthorName");

            // Without the check box, only the output file gets the new author; the sample's
            // revisions still name Alice.
            Assert.Equal(new[] { WordSession.Alice }, session.Ui(() => Authors(document)));
            Assert.Equal(new[] { "Northwind Legal" }, session.Ui(() => Authors(session.Application.Documents.Open(output))));
        }

        [Fact]
        public void EditorFunctionsFormatTheSelectionCopyAParagraphFormatAndPasteLinesAsLineBreaks()
        {
            var document = session.OpenSample();
            var panel = session.ShowAction(ActionListItemType.EditorFunctions);
            session.Ui(() => document.Bookmarks["Clause_Hire"].Range.Select());
            foreach (var button in new[] { "TextIndentIncrease", "LineSpacingIncrease", "TextSizeIncrease" })
                Click(panel, button);
            ShowTab(panel, "tcEditorControls", "tpAdvanced");
            // InspectParagraph copies the paragraph format of Clause_Hire, and
            // ApplyParagraphSettings then puts it onto Clause_Delivery.
            Click(panel, "InspectParagraph");
            session.Ui(() => document.Bookmarks["Clause_Delivery"].Range.Select());
            Click(panel, "ApplyParagraphSettings");
            ShowTab(panel, "tcEditorControls", "tpSimple");
            session.Ui(() => Find<ComboBox>(panel, "TextAlignmentOptions").SelectedIndex = 3);
            Click(panel, "TextAlignApply");

            var format = session.Ui(() => document.Bookmarks["Clause_Delivery"].Range.ParagraphFormat);
            // Clause_Delivery now has the indent and spacing that Clause_Hire reached with one
            // increase each; the alignment comes from option index 3, applied while
            // Clause_Delivery was selected.
            Assert.Equal((5.5f, 13f, Word.WdParagraphAlignment.wdAlignParagraphJustify), (format.LeftIndent, format.LineSpacing, format.Alignment));
            Assert.Equal(12f, session.Ui(() => session.Application.Selection.Font.Size));

            // Text shrinks only while above 4 points
            session.Ui(() => session.Application.Selection.Font.Size = 5);
            Click(panel, "TextSizeDecrease");
            Click(panel, "TextSizeDecrease");
            // Two clicks starting from 5 must end at 4, so the floor holds on the second click.
            Assert.Equal(4f, session.Ui(() => session.Application.Selection.Font.Size));

            // Line spacing shrinks only while above 1 point, which Word still accepts
            session.Ui(() => document.Bookmarks["Clause_Hire"].Range.Select());
            // The thirteen clicks start from the 13 points of spacing that Clause_Hire reached
            // above; the expected 1 shows that the spacing stops there.
            foreach (var click in Enumerable.Range(0, 13))
                Click(panel, "LineSpacingDecrease");
            Assert.Equal(1f, session.Ui(() => session.Application.Selection.ParagraphFormat.LineSpacing));

            session.Ui(() => Clipboard.SetText("first\n\nsecond"));
            Click(panel, "TextPaste");
            // The empty line is dropped and the two lines are joined with \v, the character Word
            // uses for a manual line break.
            Assert.Contains("first\vsecond", session.Ui(() => document.Content.Text));
        }

        [Fact]
        public void DecorationIsRefusedUnlessTheSelectionLiesWithinATrackedInsertion()
        {
            var document = session.OpenSample();
            var panel = session.ShowAction(ActionListItemType.EditorFunctions);
            // Word's collections start at 1, so this is the first tracked change in the document.
            var inserted = session.Ui(() => document.Revisions[1].Range);
            session.Ui(() =>
            {
                Find<ComboBox>(panel, "TextDecorationOptions").SelectedIndex = 2;
                // The range starts five characters before the insertion, so part of it lies
                // outside the insertion and the decoration is refused.
                document.Range(inserted.Start - 5, inserted.End).Select();
            });
            Assert.Equal(new[] { "Function unavailable: This function is only available on inserted text" }, Click(panel, "TextDecorationApply", 1));
            Assert.Equal(0, session.Ui(() => session.Application.Selection.Font.StrikeThrough));

            // Pulled in by one character at each end, the range lies wholly within the insertion
            // and is accepted.
            session.Ui(() => document.Range(inserted.Start + 1, inserted.End - 1).Select());
            Click(panel, "TextDecorationApply");
            Assert.Equal((1, 0), session.Ui(() => (session.Application.Selection.Font.StrikeThrough, session.Application.Selection.Font.Italic)));
        }

        [Fact]
        public void FinalizeSaysSoAndClosesWhenTheServiceCannotStartTheRequest()
        {
            session.OpenSample();
            var said = new List<string>();
            // The empty first handler leaves the print dialog alone; Note records the one error
            // box that follows, and Assert.Single checks there was only one.
            session.WhileServiceIsDown(() => session.ShowAction(ActionListItemType.FinalizeContract, form => { }, Note(said)));
            Assert.StartsWith("Error while submitting your request", Assert.Single(said));
        }

        [Fact]
        public void FinalizeRefusesATooLargeExtraPdfThenSubmitsTheRequestWithItsOptions()
        {
            session.OpenSample();
            var tooLarge = Path.Combine(session.WorkFolder, "too-large.pdf");
            var fits = Path.Combine(session.WorkFolder, "appendix.pdf");
            // 2048 * 1024 + 1 = 2,097,153 bytes, one byte over the 2048 KB limit.
            File.WriteAllBytes(tooLarge, new byte[2048 * 1024 + 1]);
            File.WriteAllText(fits, "%PDF-1.4 appendix");
            Form print = null;
            string caption = null, options = null;
            var said = new List<string>();

            // The click is queued with BeginInvoke, so it runs after the current handler returns;
            // the message box it raises then reaches the next handler instead of coming up inside
            // this one.
            void Submit(string extra)
            {
                Find<TextBox>(print, "AdditionalPdfFile").Text = extra;
                print.BeginInvoke((Action)(() => Find<Button>(print, "CreatePrintRequest").PerformClick()));
            }

            // The dialog loads on a timer: the answer waits for it, then fills the dialog in as a user does
            Action<Form> fillIn = form =>
            {
                // A WinForms timer ticks on the UI thread every 100 ms until the dialog has
                // finished loading.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var types = Find<ComboBox>(form, "DocumentPrintType");
                    // An empty type list or a cursor that is not the default means the dialog is
                    // still loading, so this tick does nothing.
                    if (types.Items.Count == 0 || form.Cursor != Cursors.Default)
                        return;
                    // The timer is stopped first so that no later tick fills the dialog in a
                    // second time.
                    timer.Stop();
                    print = form;
                    types.SelectedIndex = 1;
                    // The caption is read after print type 1 is chosen, because it shows that
                    // type's cost.
                    caption = Find<Button>(form, "CreatePrintRequest").Text;
                    options = string.Join(", ", WordSession.AllControls(Find<FlowLayoutPanel>(form, "PrintOptionContainer")).OfType<Label>().Select(l => l.Text));
                    var clauses = Find<CheckedListBox>(form, "ClauseReductionList");
                    // The clause is found by its bookmark name; if it is missing, FindIndex gives
                    // -1 and SetItemChecked throws.
                    clauses.SetItemChecked(clauses.Items.Cast<ClauseReductionBookmark>().ToList().FindIndex(b => b.BookmarkName == "Clause_Arbitration"), true);
                    Submit(tooLarge);
                };
                timer.Start();
            };
            // The first box is the size refusal: it is noted, and then the request is submitted
            // again with the file that fits.
            Action<Form> refused = box =>
            {
                Note(said)(box);
                print.BeginInvoke((Action)(() => Submit(fits)));
            };

            // The handlers answer the print dialog, the refusal and the final confirmation, in the
            // order they appear.
            session.ShowAction(ActionListItemType.FinalizeContract, fillIn, refused, Note(said));

            Assert.Equal("Submit (Document cost: EUR 12)", caption);
            Assert.Equal("Signature lines, Page size", options);
            Assert.Equal("Error: File-size exceeds 2048 KB", said[0]);
            Assert.StartsWith("Request was submitted OK: Print request PR-", said[1]);
            Assert.Contains("(Final copy, EUR 12.5, without Clause_Arbitration) was submitted; the PDF will be sent to contracts@northwind.example", said[1]);
        }
    }
}
