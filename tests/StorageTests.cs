/*
 * Tests the add-in's document storage against the service in a live Word session. The tests cover
 * storing a new contract, another user opening and versioning it, the action menu of the user's
 * own version, folder permission messages, and the storage management dialog's browse, my-files
 * and folder-administration tabs. Helpers find storage-panel rows by type, pick entries from combo
 * boxes, and build answer callbacks (Note, Promote, SaveAs, Press) that session.Run applies in
 * turn to the forms a click opens. Manage opens storage management and runs a test's steps on that
 * form once its folder tree has loaded, then closes the form and rethrows any failure from the
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZALBEFEN.Addins.WindowsWordAddin.Controls.Storage;
using ZALBEFEN.Addins.WindowsWordAddin.Forms.Storage;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using ZALBEFEN.Addins.WindowsWordAddin.Panes;

namespace ZALBEFEN.Addins.WindowsWordAddin.Tests
{
    [Collection("Word")]
    public class StorageTests
    {
        /// <summary>
        /// Storage name of the sample contract as shown in the file grids and in Word's caption
        /// after opening it.
        /// </summary>
        private const string Sample = "Time charter MV Nordic Star";

        private readonly WordSession session;

        public StorageTests(WordSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Forwards to WordSession.Find, so the static answer callbacks can look controls up
        /// without a prefix.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control => WordSession.Find<T>(root, name);

        /// <summary>
        /// Every call asks the service for a new contract from the same template and group and
        /// returns its bytes.
        /// </summary>
        private static byte[] NewContract() => GatewayFunctions.CreateContract(new DocumentCreateRequest { TemplateImageId = 11, ContractSecurityGroupId = 1 }).Result.FileData;

        /// <summary>
        /// A GUID file name keeps files from different tests and runs apart.
        /// </summary>
        private string NewPath() => Path.Combine(session.WorkFolder, Guid.NewGuid().ToString("N") + ".docx");

        /// <summary>Opens a new contract from the service, which is not stored yet.</summary>
        private string OpenNewContract()
        {
            var path = NewPath();
            File.WriteAllBytes(path, NewContract());
            session.Ui(() => session.Application.Documents.Open(path));
            return path;
        }

        private Control ShowStorage() => session.ShowAction(ActionListItemType.DocumentStorage);

        private string Text(Control root, string name) => session.Ui(() => Find<Control>(root, name).Text);

        /// <summary>
        /// Returns the first row of type T in the storage detail container, or null; tests use null
        /// to assert that a row has gone.
        /// </summary>
        private T Row<T>(Control storage) where T : Control => session.Ui(() => Find<FlowLayoutPanel>(storage, "StorageDetailContainer").Controls.OfType<T>().FirstOrDefault());

        /// <summary>Stores the active document through the new-file row into a folder and returns the storage name.</summary>
        private string StoreNewFile(Control storage, string folder)
        {
            var name = "Stored " + Guid.NewGuid().ToString("N");
            var row = Row<NewFile>(storage);
            session.Ui(() =>
            {
                Find<TextBox>(row, "StorageName").Text = name;
                var folders = Find<ComboBox>(row, "StorageFolderList");
                // First throws if the named folder is not among the row's folders.
                folders.SelectedItem = folders.Items.Cast<CustomerStorageFolder>().First(f => f.Name == folder);
            });
            // No answers are passed, so Assert.Empty checks that storing opened no form whose text
            // Run collected.
            Assert.Empty(session.Run(() => Find<Button>(row, "SaveNewFile").PerformClick()));
            return name;
        }

        private List<string> Choose(Control storage, CustomerStorageFileVersionActionOption action, params Action<Form>[] answers)
        {
            // Always acts on the first MyExistingVersion row of the panel.
            var row = Row<MyExistingVersion>(storage);
            return session.Run(() =>
            {
                var list = Find<ComboBox>(row, "VersionActionList");
                // Selecting the action in the list is the whole step; the effect is read from the
                // panel or the service afterwards.
                list.SelectedItem = list.Items.Cast<CustomerStorageFileVersionActionItem>().First(i => i.Action == action);
            }, answers);
        }

        /// <summary>Notes a message box's text (Mono draws it, it is no label), then answers it with a button.</summary>
        private static Action<Form> Note(List<string> said, string button = "OK") => box =>
        {
            said.Add(WordSession.MessageText(box));
            WordSession.Press(button)(box);
        };

        private static Action<Form> Promote(string name) => form =>
        {
            // Fills the promote form's name box and presses its button.
            Find<TextBox>(form, "StorageName").Text = name;
            Find<Button>(form, "PromoteVersion").PerformClick();
        };

        /// <summary>Answers Mono's save dialog with a path: goes to its folder, types its name, lets it read the folder and presses Save.</summary>
        private static Action<Form> SaveAs(string path) => dialog =>
        {
            // The dialog form's private "owner" field holds the FileDialog, and its non-public
            // SetFileAndDirectory sets folder and file name from the full path.
            var fileDialog = dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            typeof(FileDialog).GetMethod("SetFileAndDirectory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fileDialog, new object[] { path });
            WordSession.AwaitFolderRead(dialog);
            WordSession.Press("Save")(dialog);
        };

        private static DataGridViewRow FileRow(Form form, string grid, string name) =>
            Find<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[2].Value == name);

        /// <summary>Makes the file's row the current one, as a click on it does.</summary>
        private static void SelectFile(Form form, string grid, string name)
        {
            var view = Find<DataGridView>(form, grid);
            // Clearing the current cell first makes the assignment below a change even when the
            // row is already current.
            view.CurrentCell = null;
            view.CurrentCell = FileRow(form, grid, name).Cells[2];
        }

        /// <summary>Opens the file's properties over the browse grid, as a click on its name does.</summary>
        private static IEnumerable<StorageFileVersion> Properties(Form form, string name)
        {
            var grid = Find<DataGridView>(form, "UserFileGridView");
            SelectFile(form, "UserFileGridView", name);
            // Calls the protected OnCellContentClick for the name column of the current row, so
            // the grid shows a StorageFile control with the file's versions; Single fails unless
            // exactly one is shown.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(2, grid.CurrentCell.RowIndex) });
            return WordSession.AllControls(grid.Controls.OfType<StorageFile>().Single()).OfType<StorageFileVersion>();
        }

        private static StorageFileVersion Alices(IEnumerable<StorageFileVersion> versions) =>
            versions.First(v => Find<Label>(v, "lblVersionDetails").Text.EndsWith("by " + WordSession.Alice));

        /// <summary>
        /// SingleOrDefault returns null when no node at this level has the name, and throws if two
        /// do.
        /// </summary>
        private static TreeNode Folder(TreeNodeCollection nodes, string name) => nodes.Cast<TreeNode>().SingleOrDefault(n => n.Text == name);

        /// <summary>
        /// Opens storage management from the storage panel's Browse / Admin, as the program does, and runs the steps
        /// on it once its deferred load has run; the dialogs the steps open go to the answers.
        /// </summary>
        private List<string> Manage(Action<Form> steps, params Action<Form>[] answers)
        {
            var storage = ShowStorage();
            Exception failure = null;
            // The script is the first answer, applied to the storage management form; BeginInvoke
            // defers the steps until the form's pending messages, including its deferred load,
            // have run.
            Action<Form> script = form => form.BeginInvoke((Action)(() =>
            {
                try {
                    var watch = Stopwatch.StartNew();
                    // Pumps messages every 20 ms until the folder tree has nodes or 5000 ms have
                    // passed; the steps run either way.
                    while (Find<TreeView>(form, "UserFolderList").Nodes.Count == 0 && watch.ElapsedMilliseconds < 5000) {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    steps(form);
                } catch (Exception e) {
                    // An exception is kept rather than thrown on the UI thread, and the form is
                    // still closed so that session.Run can return.
                    failure = e;
                }
                // The steps may already have closed the form, so it is closed only while still
                // visible.
                if (form.Visible)
                    form.Close();
            }));
            try {
                // The test's answers come after the script and deal with the forms that the steps
                // open.
                return session.Run(() => Find<Button>(storage, "StorageManagement").PerformClick(), new[] { script }.Concat(answers).ToArray());
            } finally {
                // A failure from inside the dialog is rethrown on the test thread after Run
                // returns.
                if (failure != null)
                    throw new Exception("Storage management failed", failure);
            }
        }

        [Fact]
        public void NewFileRefusesAnEmptyNameThenStoresTracksAndShowsTheFile()
        {
            OpenNewContract();
            var storage = ShowStorage();
            // A contract just created by the service has no stored file yet.
            Assert.Equal("Storage status: Not stored", Text(storage, "lblStorageStatus"));

            var row = Row<NewFile>(storage);
            // An empty name takes the validation path, which shows a message and stores nothing.
            session.Ui(() => Find<TextBox>(row, "StorageName").Text = "");
            var said = new List<string>();
            session.Run(() => Find<Button>(row, "SaveNewFile").PerformClick(), Note(said));
            Assert.Equal("Please enter storage name", Assert.Single(said));
            Assert.Equal("Storage status: Not stored", Text(storage, "lblStorageStatus"));

            var name = StoreNewFile(storage, "Chartering");
            Assert.Equal("Storage status: Stored", Text(storage, "lblStorageStatus"));
            Assert.Equal("Storage folder: Chartering", Text(storage, "lblStorageFolder"));
            Assert.Equal("Storage name: " + name, Text(storage, "lblStorageName"));
            // After storing, the user's own version row shows Tracked and a tracking identifier is
            // set in the document.
            Assert.Equal("Tracked", Text(Row<MyExistingVersion>(storage), "lblVersionStatus"));
            Assert.NotEqual("", session.Ui(() => GlobalFunctions.GetStorageRevisionIdentifier()));
        }

        [Fact]
        public void AnotherUserOpensAlicesVersionThenStoresANewVersionOfHisOwn()
        {
            // The sample's path is kept to check later that the same document stays active.
            var path = session.OpenSample().FullName;
            try {
                session.SignInAs("bob@example.com");
                // Shows the storage panel anew on each call and returns the OtherVersion row whose
                // statistics label equals WordSession.Alice.
                Func<OtherVersion> alices = () =>
                {
                    var shown = ShowStorage();
                    return session.Ui(() => Find<FlowLayoutPanel>(shown, "StorageDetailContainer").Controls.OfType<OtherVersion>()
                        .First(v => Find<Label>(v, "lblVersionStatistics").Text == WordSession.Alice));
                };

                // A version that can't be downloaded leaves the document open as it was
                var said = new List<string>();
                var unreachable = alices();
                // Yes answers the confirmation and Note records the error shown when the download
                // fails.
                session.WhileServiceIsDown(() => session.Run(() => Find<Button>(unreachable, "OpenVersion").PerformClick(), WordSession.Press("Yes"), Note(said)));
                Assert.Equal("An error occured while trying to open this file. Please try again later", Assert.Single(said));
                Assert.Equal(path, session.Ui(() => session.Application.ActiveDocument.FullName));

                var alicesVersion = alices();
                // Only the confirmation is expected; the local file then holds the version's
                // content and stays the active document.
                Assert.Single(session.Run(() => Find<Button>(alicesVersion, "OpenVersion").PerformClick(), WordSession.Press("Yes")));
                Assert.Equal(GatewayFunctions.GetFileVersionContent(1).Result.File.FileContent, File.ReadAllBytes(path));
                Assert.Equal(path, session.Ui(() => session.Application.ActiveDocument.FullName));

                // Opening her version from storage management gives bob a copy of his own, and no version yet
                var copy = NewPath();
                Manage(form =>
                {
                    Find<TabControl>(form, "tcMain").SelectedTab = Find<TabPage>(form, "tpBrowse");
                    var tree = Find<TreeView>(form, "UserFolderList");
                    tree.SelectedNode = Folder(tree.Nodes, "Chartering");
                    Find<Button>(Alices(Properties(form, Sample)), "Open").PerformClick();
                }, SaveAs(copy));
                // The copy saved through the save dialog becomes the active document, and the
                // service holds no version of it by the second user.
                Assert.Equal(copy, session.Ui(() => session.Application.ActiveDocument.FullName));
                var key = session.Ui(() => GlobalFunctions.GetDocumentIdentifier());
                Assert.DoesNotContain(GatewayFunctions.GetFileFromDocumentKey(new StringObject { Identifier = key }).Result.Versions, v => v.UpdatedBy == "bob@example.com");

                var storage = ShowStorage();
                var row = Row<MyNewVersion>(storage);
                // Saving a new version opens no form, removes the new-version row and leaves a
                // tracked existing version.
                Assert.Empty(session.Run(() => Find<Button>(row, "SaveNewVersion").PerformClick()));
                Assert.Null(Row<MyNewVersion>(storage));
                Assert.Equal("Tracked", Text(Row<MyExistingVersion>(storage), "lblVersionStatus"));
            } finally {
                session.SignInAs(WordSession.Alice);
            }
        }

        [Fact]
        public void MyVersionIsUntrackedTrackedLockedUnlockedOverwrittenPromotedDownloadedAndDeleted()
        {
            var path = OpenNewContract();
            var storage = ShowStorage();
            var name = StoreNewFile(storage, "Chartering");
            // Reads the versions stored for the active document's key; Single throws unless there
            // is exactly one.
            Func<CustomerStorageFileVersion> version = () => GatewayFunctions.GetFileFromDocumentKey(new StringObject { Identifier = session.Ui(() => GlobalFunctions.GetDocumentIdentifier()) }).Result.Versions.Single();

            // Untracking clears the document's tracking identifier, and tracking again sets it to
            // the version's StorageTrackingIdentifier.
            Assert.Empty(Choose(storage, CustomerStorageFileVersionActionOption.UntrackVersion));
            Assert.Equal("Not tracked", Text(Row<MyExistingVersion>(storage), "lblVersionStatus"));
            Assert.Equal("", session.Ui(() => GlobalFunctions.GetStorageRevisionIdentifier()));
            Assert.Empty(Choose(storage, CustomerStorageFileVersionActionOption.TrackVersion));
            Assert.Equal(version().StorageTrackingIdentifier, session.Ui(() => GlobalFunctions.GetStorageRevisionIdentifier()));

            // Locking adds a lock time to the status, and unlocking returns it to plain Tracked.
            Assert.Empty(Choose(storage, CustomerStorageFileVersionActionOption.LockVersion));
            Assert.StartsWith("Tracked, locked since", Text(Row<MyExistingVersion>(storage), "lblVersionStatus"));
            Assert.Empty(Choose(storage, CustomerStorageFileVersionActionOption.UnlockVersion));
            Assert.Equal("Tracked", Text(Row<MyExistingVersion>(storage), "lblVersionStatus"));

            var before = version().UpdatedWhen;
            // Overwriting asks for confirmation and must advance the version's UpdatedWhen.
            Assert.Single(Choose(storage, CustomerStorageFileVersionActionOption.OverwriteVersion, WordSession.Press("Yes")));
            Assert.True(version().UpdatedWhen > before);

            var promotedName = name + " copy";
            var said = new List<string>();
            // The promote form is answered with the new name, then the confirmation message is
            // noted.
            Choose(storage, CustomerStorageFileVersionActionOption.PromoteVersionToNewFile, Promote(promotedName), Note(said));
            Assert.Equal("New storage file created based on version", Assert.Single(said));
            Assert.Contains(GatewayFunctions.GetMyFiles().Result, f => f.StorageName == promotedName);

            // Emptying the local file makes the download's effect visible when its bytes are
            // compared with the service's content.
            File.WriteAllText(path, "");
            Assert.Single(Choose(storage, CustomerStorageFileVersionActionOption.DownloadVersion, WordSession.Press("Yes")));
            Assert.Equal(GatewayFunctions.GetFileVersionContent(version().Id).Result.File.FileContent, File.ReadAllBytes(path));

            // Shows the panel anew and uses its rows for the delete.
            storage = ShowStorage();
            Assert.Single(Choose(storage, CustomerStorageFileVersionActionOption.DeleteVersion, WordSession.Press("Yes")));
            // Deleting the only version leaves the document not stored, with the new-file row
            // offered again.
            Assert.Equal("Storage status: Not stored", Text(storage, "lblStorageStatus"));
            Assert.NotNull(Row<NewFile>(storage));
        }

        [Fact]
        public void AUserWithoutAccessToTheFoldersFileIsToldSo()
        {
            OpenNewContract();
            // The file goes into the Board folder, which the second user has no permission for.
            StoreNewFile(ShowStorage(), "Board");
            try {
                session.SignInAs("bob@example.com");
                var storage = ShowStorage();
                Assert.Equal("Storage status: Stored", Text(storage, "lblStorageStatus"));
                var message = Row<StorageInformationMessage>(storage);
                // The panel still reports the item as stored but shows a permission message row in
                // place of version rows.
                Assert.Equal("You do not have permissions to the folder of this storage item", Text(message, "StatusMessage"));
            } finally {
                session.SignInAs(WordSession.Alice);
            }
        }

        [Fact]
        public void BrowsingFiltersFilesAndTheirPropertiesPromoteDeleteAndOpenVersions()
        {
            session.OpenSample();
            var copy = "Promoted " + Guid.NewGuid().ToString("N");
            var path = NewPath();
            var said = new List<string>();
            // The answers are used in this order: promote form and its message, the delete
            // confirmation, a save dialog and the error message for the open while the service is
            // down, then the save dialog for the last open.
            Manage(form =>
            {
                Find<TabControl>(form, "tcMain").SelectedTab = Find<TabPage>(form, "tpBrowse");
                var tree = Find<TreeView>(form, "UserFolderList");
                tree.SelectedNode = Folder(tree.Nodes, "Chartering");
                // Selecting Chartering must show its sub-folder node and list the sample file.
                Assert.NotNull(Folder(tree.SelectedNode.Nodes, "2024 fixtures"));
                Assert.NotNull(FileRow(form, "UserFileGridView", Sample));

                var start = Find<DateTimePicker>(form, "UserStorageFolderFilterStartDate");
                Find<ComboBox>(form, "UserStorageFolderFilterDocumentType").SelectedItem = "Time Charter";
                // Moving the start date one day later hides the sample, and moving it back a day
                // shows it again after the filters are reapplied.
                start.Value = new DateTime(2024, 5, 3);
                Find<Button>(form, "UserFolderFilesApplyFilters").PerformClick();
                Assert.Null(FileRow(form, "UserFileGridView", Sample));
                start.Value = new DateTime(2024, 5, 2);
                Find<Button>(form, "UserFolderFilesApplyFilters").PerformClick();
                Assert.NotNull(FileRow(form, "UserFileGridView", Sample));

                Find<Button>(Alices(Properties(form, Sample)), "Promote").PerformClick();
                Assert.NotNull(FileRow(form, "UserFileGridView", copy));
                // The promoted copy has a single version; deleting it takes the file out of the
                // grid.
                Find<Button>(Properties(form, copy).Single(), "Delete").PerformClick();
                Assert.Null(FileRow(form, "UserFileGridView", copy));

                // A version that can't be downloaded is not opened, and the add-in is no longer busy
                var version = Alices(Properties(form, Sample));
                session.WhileServiceIsDown(() => Find<Button>(version, "Open").PerformClick());
                // After the failed open, the cursor is back to its default.
                Assert.Equal(Cursors.Default, Cursor.Current);

                Find<Button>(Alices(Properties(form, Sample)), "Open").PerformClick();
            }, Promote(copy), Note(said), WordSession.Press("Yes"), SaveAs(NewPath()), Note(said), SaveAs(path));

            Assert.Equal(new[] { "New storage file created based on version", "An error occured while trying to open your file. Please try again later" }, said);
            // The promoted copy was deleted inside the dialog, so the service no longer lists it.
            Assert.DoesNotContain(GatewayFunctions.GetMyFiles().Result, f => f.StorageName == copy);
            Assert.Equal(path, session.Ui(() => session.Application.ActiveDocument.FullName));
            // Word's caption shows the storage name, not the file name chosen in the save dialog.
            Assert.Equal(Sample, session.Ui(() => session.Application.Caption));
        }

        [Fact]
        public void MyFilesShowTheChosenFileSaveItAsANewFileAndOpenIt()
        {
            session.OpenSample();
            var copy = "Saved as " + Guid.NewGuid().ToString("N");
            var path = NewPath();
            var said = new List<string>();
            Manage(form =>
            {
                // Selecting a row shows its details in the selected-file box.
                SelectFile(form, "MyFileGridView", Sample);
                Assert.True(Find<GroupBox>(form, "MySelectedFileContainer").Visible);
                Assert.Equal(Sample, Find<Label>(form, "MyFileStorageName").Text);
                Assert.Equal("Chartering", Find<Label>(form, "MyFileStorageFolder").Text);

                // Save As goes through the promote form and its message, then lists the new file;
                // DoEvents lets the details follow the current row.
                Find<Button>(form, "SaveMyFileAs").PerformClick();
                Assert.NotNull(FileRow(form, "MyFileGridView", copy));
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal(Find<DataGridView>(form, "MyFileGridView").CurrentRow.Cells[2].Value, Find<Label>(form, "MyFileStorageName").Text);

                SelectFile(form, "MyFileGridView", Sample);
                // Opening the selected file is answered by the save dialog, which writes it to the
                // new path.
                Find<Button>(form, "OpenMyFile").PerformClick();
            }, Promote(copy), Note(said), SaveAs(path));

            Assert.Equal("New storage file created based on version", Assert.Single(said));
            Assert.Equal(path, session.Ui(() => session.Application.ActiveDocument.FullName));
            Assert.Equal(Sample, session.Ui(() => session.Application.Caption));
        }

        [Fact]
        public void AdministratorsAddUpdateAndDeleteFoldersButNotOnesHoldingFoldersOrFiles()
        {
            session.OpenSample();
            var parent = "Parent " + Guid.NewGuid().ToString("N");
            var child = "Child " + Guid.NewGuid().ToString("N");
            var said = new List<string>();
            Manage(form =>
            {
                // Folder administration works on the company folder tree, with its own add, update
                // and delete buttons.
                Find<TabControl>(form, "tcMain").SelectedTab = Find<TabPage>(form, "tpFolderAdministration");
                var tree = Find<TreeView>(form, "CompanyFolderList");
                var delete = Find<Button>(form, "DeleteFolder");
                // Adds both folders at the top level before one is moved under the other.
                foreach (var name in new[] { parent, child }) {
                    Find<TextBox>(form, "NewFolderName").Text = name;
                    Find<Button>(form, "AddFolder").PerformClick();
                }

                tree.SelectedNode = Folder(tree.Nodes, child);
                Find<TextBox>(form, "SelectedFolderName").Text = child + " renamed";
                var permissions = Find<CheckedListBox>(form, "SelectedFolderPermissionList");
                // FindIndex gives -1 if the target is missing, which SetItemChecked rejects.
                permissions.SetItemChecked(permissions.Items.Cast<CustomerStorageFolderPermissionTarget>().ToList().FindIndex(t => t.Name == "bob@example.com"), true);
                var parents = Find<ComboBox>(form, "SelectedFolderParentFolder");
                parents.SelectedItem = parents.Items.Cast<CustomerStorageFolder>().Single(f => f.Name == parent);
                Find<Button>(form, "UpdateFolder").PerformClick();
                var parentNode = Folder(tree.Nodes, parent);
                Assert.NotNull(Folder(parentNode.Nodes, child + " renamed"));
                var updated = GatewayFunctions.GetFolderList().Result.Single(f => f.Name == child + " renamed");
                // Each tree node's Tag holds the folder id as a long; the renamed child must now
                // have the parent's id and exactly one permission.
                Assert.Equal((long)parentNode.Tag, updated.ParentFolderId);
                Assert.Equal(2, updated.Permissions.Single().UserId);

                tree.SelectedNode = parentNode;
                // Deleting the parent while it has a sub-folder is refused with the first noted
                // message, then deleting the child succeeds.
                delete.PerformClick();
                tree.SelectedNode = parentNode.Nodes[0];
                delete.PerformClick();
                Assert.Empty(parentNode.Nodes);

                // Stores a file straight into the parent through the service, so the folder holds
                // a file but no sub-folders.
                GatewayFunctions.SaveStorageFile(new CustomerStorageFileSaveRequest { CustomerFolderId = (long)parentNode.Tag, StorageName = "Held", File = new ClientFile { FileName = "held.docx", FileContent = NewContract() } }).Wait();
                // Clearing the selection first makes reselecting the parent a change, so the form
                // reads the folder anew.
                tree.SelectedNode = null;
                tree.SelectedNode = parentNode;
                // Deleting the folder that holds a file is refused with the second noted message,
                // and the parent stays in the tree.
                delete.PerformClick();
                Assert.NotNull(Folder(tree.Nodes, parent));
            }, Note(said), Note(said));

            Assert.Equal(new[] { "Unable to delete folder while sub-folders are present.", "Unable to delete folder: " + parent + " still holds files or folders" }, said);
            // The renamed child was deleted, so the service no longer lists it.
            Assert.DoesNotContain(GatewayFunctions.GetFolderList().Result, f => f.Name == child + " renamed");
        }
    }
}
