/*
 * Drives a live Word session to check how the add-in reacts to document events. Saving a tracked
 * contract must push its content into the service-side version named by the tracking identifier.
 * Reopening a contract must drop bookmarks named "bscrev_1" and a tracking identifier that matches
 * none of the user's versions. Calls that touch Word go through session.Ui, and the shared "Word"
 * collection keeps these tests from running in parallel with the other classes that use the same
 * session.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using ZALBEFEN.Addins.WindowsWordAddin.Panes;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    [Collection("Word")]
    public class DocumentEventTests
    {
        private const string SampleKey = "3f2b8c1e-7d4a-4e9b-9c5d-2a6f1e8b7c40";

        private readonly WordSession session;

        public DocumentEventTests(WordSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Opens the .docx bytes read-only with the Open XML SDK and returns the main part's
        /// concatenated text, so a value can be looked for without asking Word.
        /// </summary>
        private static string TextOf(byte[] docx)
        {
            using (var document = WordprocessingDocument.Open(new MemoryStream(docx), false))
                return document.MainDocumentPart.Document.InnerText;
        }

        private ActionListItemType[] Actions() => session.Ui(() =>
            WordSession.Find<System.Windows.Forms.ComboBox>(session.Pane, "ActionList").Items.Cast<ActionListItem>().Select(i => i.ItemType).ToArray());

        [Fact]
        public void SavingATrackedDocumentStoresItIntoItsVersion()
        {
            var document = session.OpenSample();
            // Takes the first version last updated by WordSession.Alice; First throws if the
            // service returns no such version.
            var version = GatewayFunctions.GetFileFromDocumentKey(new StringObject { Identifier = SampleKey }).Result.Versions.First(v => v.UpdatedBy == WordSession.Alice);
            session.Ui(() =>
            {
                // Setting the tracking identifier before Save is what ties this save to the chosen
                // version, whose stored content is then read back.
                GlobalFunctions.SetStorageRevisionIdentifier(version.StorageTrackingIdentifier);
                document.ContentControls.Cast<Word.ContentControl>().First(c => c.PlaceholderText.Name == "HireRate").Range.Text = "USD 14,250";
                document.Save();
            });

            Assert.Contains("USD 14,250", TextOf(GatewayFunctions.GetFileVersionContent(version.Id).Result.File.FileContent));
        }

        [Fact]
        public void OpeningAContractSetsItsStateClearsReverseChangeBookmarksAndStopsTrackingAnotherUsersVersion()
        {
            var document = session.OpenSample();
            var path = document.FullName;
            session.Ui(() =>
            {
                // An identifier matching none of the user's versions, saved into the file so that
                // reopening it has to clear it.
                GlobalFunctions.SetStorageRevisionIdentifier("not-a-version-of-this-user");
                document.Save();
                document.Close();
            });
            // Word has closed the file by now, so the Open XML SDK can edit it directly and plant
            // a bookmark with the reverse-change name before Word reopens it.
            using (var docx = WordprocessingDocument.Open(path, true)) {
                var body = docx.MainDocumentPart.Document.Body;
                body.PrependChild(new Paragraph(new BookmarkStart { Id = "900", Name = "bscrev_1" }, new Run(new Text("x")), new BookmarkEnd { Id = "900" }));
            }

            var reopened = session.Ui(() => session.Application.Documents.Open(path));

            session.Ui(() =>
            {
                Assert.False(reopened.Bookmarks.Exists("bscrev_1"));
                // An empty identifier means tracking of the foreign version was stopped on open.
                Assert.Equal("", GlobalFunctions.GetStorageRevisionIdentifier());
            });
            Assert.Contains(ActionListItemType.FinalizeContract, Actions());
        }
    }
}
