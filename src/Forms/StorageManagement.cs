/*
 * A Windows Forms dialog that shows storage folders and files fetched through GatewayFunctions.
 * Users can open or promote their own files, browse the folders assigned to them, and, if they are
 * company administrators, create, edit and delete folders and their permissions. Loading is
 * deferred to a one-shot timer, which fills the shared lists and builds the user folder tree, the
 * admin folder tree and the My Files grid. Grid rows carry only a file id in a hidden first
 * column, and the handlers look that id up with Single in the matching Current… list, so each list
 * must be reloaded together with its grid. Every gateway call blocks the UI thread on Task.Result.
 * Opening a file puts an OpenFileArgs in the form's Tag and closes the form, and the caller reads
 * it from there.
 */
using ZALBEFEN.Addins.WindowsWordAddin.Forms.Storage;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Forms
{
    public class StorageManagement : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private TextBox NewFolderName;
        private Button AddFolder;
        private TabControl tcMain;
        private TabPage tpBrowse;
        private TreeView UserFolderList;
        private TabPage tpFolderAdministration;
        private TreeView CompanyFolderList;
        private ImageList twImages;
        private GroupBox SelectedFolderContainer;
        private Button DeleteFolder;
        private TextBox SelectedFolderName;
        private Label label2;
        private Button UpdateFolder;
        private Label label3;
        private ComboBox SelectedFolderParentFolder;
        private CheckBox SelectedFolderIsPublic;
        private GroupBox SelectedFolderPermissionListContainer;
        private CheckedListBox SelectedFolderPermissionList;
        private TabPage tpMyFiles;
        private GroupBox MySelectedFileContainer;
        private Button OpenMyFile;
        private Label MyFileStorageName;
        private Label MyFileComment;
        private Label MyFileUpdatedTime;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label10;
        private Label MyFileStorageFolder;
        private Label label8;
        private Label MyFileUpdatedDevice;
        private Button SaveMyFileAs;
        private Label label11;
        private Label MyFileSecurityGroupName;
        private Label lblSecurityGroupList;
        private DataGridView MyFileGridView;
        private DataGridViewTextBoxColumn FileId;
        private DataGridViewTextBoxColumn TemplateName;
        private DataGridViewTextBoxColumn StorageName;
        private DataGridViewTextBoxColumn LastSaved;
        private DataGridView UserFileGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewLinkColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn LastSavedBy;
        private DateTimePicker UserStorageFolderFilterStartDate;
        private Label label9;
        private DateTimePicker UserStorageFolderFilterEndDate;
        private ComboBox UserStorageFolderFilterDocumentType;
        private Label label1;
        private Label label12;
        private GroupBox gbUserFolderFilters;
        private Button UserFolderFilesApplyFilters;

        /// <summary>
        /// Non-guest groups sorted by name, filled once in Timer_Tick. Used for the header label
        /// and passed to every StorageFile overlay.
        /// </summary>
        public List<ContractSecurityGroupModel> CurrentUserSecurityGroups { get; set; } = new List<ContractSecurityGroupModel>();
        /// <summary>
        /// Backs the My Files grid. OpenMyFile_Click, SaveMyFileAs_Click and
        /// MyFileGridView_RowEnter resolve the selected row's id against this list with Single, so
        /// it must hold every id shown in that grid.
        /// </summary>
        public List<CustomerStorageFile> CurrentMyFileList { get; set; } = new List<CustomerStorageFile>();
        /// <summary>
        /// Files of the folder selected in the browse tree. It is replaced only when
        /// ShowUserStorageFolderContent runs with isInitialLoad true; applying filters reuses it
        /// without a new fetch.
        /// </summary>
        public List<CustomerStorageFile> CurrentUserFileList { get; set; } = new List<CustomerStorageFile>();

        /// <summary>
        /// Assigned only in Timer_Tick. Tab changes rebuild the trees from a fresh fetch but leave
        /// this list as it was at load, and this is the list handed to StorageFile overlays.
        /// </summary>
        public List<CustomerStorageFolder> CurrentStorageFolderList { get; set; } = new List<CustomerStorageFolder>();

        public StorageManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load only arms a 100 ms timer. The gateway calls therefore run in a later tick on the UI
        /// thread, after Load has returned and the form can be shown.
        /// </summary>
        private void StorageManagement_Load(object sender, EventArgs e)
        {
            var st = new Timer { Interval = 100 };
            st.Tick += Timer_Tick;
            st.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();

            CurrentStorageFolderList = GatewayFunctions.GetFolderList().Result;
            // Guest memberships are dropped before the names are joined into the header label.
            CurrentUserSecurityGroups = GatewayFunctions.GetContractSecurityGroups().Result.Where(x => !x.Guest).OrderBy(x => x.Name).ToList();
            lblSecurityGroupList.Text = "You are currently a member of these security groups: " +
                string.Join(", ", CurrentUserSecurityGroups.Select(x => x.Name));

            BuildUserFolderView(CurrentStorageFolderList);

            // Non-administrators never get the admin tree built here, and the admin tab is removed
            // from the tab control.
            if (Globals.ThisAddIn.CurrentUserState.Identity.IsCompanyAdministrator)
            {
                BuildAdminFolderView(CurrentStorageFolderList);
            }
            else
            {
                tcMain.TabPages.Remove(tpFolderAdministration);
            }
            BuildMyFileView();
        }

        private void UserFolderList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowUserStorageFolderContent(true);
        }

        /// <summary>
        /// Fills the browse grid for the selected folder. With isInitialLoad true it fetches the
        /// folder's files, shows them all and resets the filter controls to match. With false it
        /// reuses CurrentUserFileList and applies the current filter values. The folder id comes
        /// from the node's Tag, which the tree builders set to the folder Id.
        /// </summary>
        private void ShowUserStorageFolderContent(bool isInitialLoad)
        {
            if (UserFolderList.SelectedNode == null)
                return;

            UserFileGridView.Rows.Clear();

            if (isInitialLoad)
            {
                Cursor = Cursors.WaitCursor;
                var selectedFolderId = Convert.ToInt64(UserFolderList.SelectedNode.Tag);
                CurrentUserFileList = GatewayFunctions.GetFileList(selectedFolderId).Result;
                Cursor = Cursors.Default;
            }

            // Files are ordered newest-first by their latest UpdatedWhen. Both Max here and the
            // version picked below need each file to have at least one version.
            foreach (var f in CurrentUserFileList.OrderByDescending(x => x.Versions.Max(y => y.UpdatedWhen)))
            {
                var version = f.Versions.OrderByDescending(x => x.UpdatedWhen).FirstOrDefault();

                var row = new List<string>();
                row.Add(f.Id.ToString());
                row.Add(f.TemplateName);
                row.Add(f.StorageName);
                row.Add(version.UpdatedWhen.ToString());
                row.Add(version.UpdatedBy);

                // The row is already built; continue discards it. A file is kept only when it
                // matches the chosen type (index 0 means any) and all its versions were created
                // inside the date range. Example: versions created 3 and 10 March with a range of
                // 5–31 March are skipped, because the earliest, 3 March, is before the start.
                if (!isInitialLoad)
                {
                    if (UserStorageFolderFilterDocumentType.SelectedIndex > 0 && (string)UserStorageFolderFilterDocumentType.SelectedItem != f.TemplateName)
                        continue;

                    if (UserStorageFolderFilterStartDate.Value.Date > f.Versions.Min(x => x.CreatedWhen.Date))
                        continue;

                    if (UserStorageFolderFilterEndDate.Value.Date < f.Versions.Max(x => x.CreatedWhen.Date))
                        continue;
                }

                UserFileGridView.Rows.Add(row.ToArray());
            }

            // The combo is rebuilt with "All document types" at index 0, followed by the distinct
            // template names in order. The pickers span the earliest to latest creation date over
            // all versions, so pressing Apply without changes keeps every file.
            if (isInitialLoad)
            {
                UserStorageFolderFilterDocumentType.Items.Clear();
                UserStorageFolderFilterDocumentType.Items.Add("All document types");
                UserStorageFolderFilterDocumentType.SelectedIndex = 0;

                foreach (var dt in CurrentUserFileList.Select(x => x.TemplateName).Distinct().OrderBy(x => x).ToList())
                {
                    UserStorageFolderFilterDocumentType.Items.Add(dt);
                }

                // With no files, the pickers keep their previous values.
                if (CurrentUserFileList.Count > 0)
                {
                    UserStorageFolderFilterStartDate.Value = CurrentUserFileList.SelectMany(x => x.Versions).Min(x => x.CreatedWhen.Date);
                    UserStorageFolderFilterEndDate.Value = CurrentUserFileList.SelectMany(x => x.Versions).Max(x => x.CreatedWhen.Date);
                }

                gbUserFolderFilters.Visible = true;
            }
        }

        /// <summary>
        /// Raised by the StorageFile overlay. It reruns the initial load for the selected folder,
        /// which refetches its files and resets the filters.
        /// </summary>
        private void Ctl_RefreshCurrentStorageFolder(object sender, EventArgs e)
        {
            UserFolderList_AfterSelect(this, null);
        }

        /// <summary>
        /// Shared exit for opening a file, used by the overlay's OpenFile event and by
        /// OpenMyFile_Click. The args travel to the caller through Tag.
        /// </summary>
        private void Ctl_OpenFile(object sender, Events.OpenFileArgs e)
        {
            Tag = e;
            Close();
        }

        /// <summary>
        /// Builds at most two levels: root folders and their direct children. Deeper descendants
        /// get no node. OrderByDescending on IsSystem puts system folders first, and each group is
        /// then sorted by name; children keep that order because they are filtered from the same
        /// sorted list.
        /// </summary>
        private void BuildUserFolderView(List<CustomerStorageFolder> folders)
        {
            folders = folders.OrderByDescending(x => x.IsSystem).ThenBy(x => x.Name).ToList();

            UserFolderList.Nodes.Clear();
            UserFileGridView.Rows.Clear();
            gbUserFolderFilters.Visible = false;

            foreach (var folder in folders.Where(x => !x.ParentFolderId.HasValue))
            {
                var folderNode = new TreeNode(folder.Name);

                // Only root folders can get the system icon. Subfolders get the with-content or
                // without-content icon from HasFiles.
                if (folder.IsSystem)
                {
                    folderNode.ImageKey = "systemfolder";
                }
                else if (folder.HasFiles)
                {
                    folderNode.ImageKey = "folderwithcontent";
                }
                else
                {
                    folderNode.ImageKey = "folderwithoutcontent";
                }

                folderNode.SelectedImageKey = folderNode.ImageKey;
                // Tag holds the folder Id. ShowUserStorageFolderContent converts it back with
                // Convert.ToInt64.
                folderNode.Tag = folder.Id;

                foreach (var subFolder in folders.Where(x => x.ParentFolderId == folder.Id))
                {
                    var subFolderNode = new TreeNode(subFolder.Name);
                    subFolderNode.Tag = subFolder.Id;

                    if (subFolder.HasFiles)
                    {
                        subFolderNode.ImageKey = "folderwithcontent";
                    }
                    else
                    {
                        subFolderNode.ImageKey = "folderwithoutcontent";
                    }

                    subFolderNode.SelectedImageKey = subFolderNode.ImageKey;

                    folderNode.Nodes.Add(subFolderNode);
                }

                UserFolderList.Nodes.Add(folderNode);
            }
        }

        /// <summary>
        /// Same two-level layout and ordering as the user tree. Here non-system folders always get
        /// the without-content icon, whatever HasFiles says. The edit panel is hidden because the
        /// rebuild discards any selection.
        /// </summary>
        private void BuildAdminFolderView(List<CustomerStorageFolder> folders)
        {
            CompanyFolderList.Nodes.Clear();
            SelectedFolderContainer.Visible = false;

            folders = folders.OrderByDescending(x => x.IsSystem).ThenBy(x => x.Name).ToList();

            foreach (var folder in folders.Where(x => !x.ParentFolderId.HasValue))
            {
                var folderNode = new TreeNode(folder.Name);

                if (folder.IsSystem)
                {
                    folderNode.ImageKey = "systemfolder";
                }
                else
                {
                    folderNode.ImageKey = "folderwithoutcontent";
                }

                folderNode.SelectedImageKey = folderNode.ImageKey;
                folderNode.Tag = folder.Id;

                foreach (var subFolder in folders.Where(x => x.ParentFolderId == folder.Id))
                {
                    var subFolderNode = new TreeNode(subFolder.Name);
                    subFolderNode.ImageKey = "folderwithoutcontent";
                    subFolderNode.SelectedImageKey = subFolderNode.ImageKey;
                    subFolderNode.Tag = subFolder.Id;

                    folderNode.Nodes.Add(subFolderNode);
                }

                CompanyFolderList.Nodes.Add(folderNode);
            }
        }

        /// <summary>
        /// Loads the edit panel for the chosen admin node. The folder list is fetched again so that
        /// permissions and parents are current. System folders return early and leave the panel
        /// hidden.
        /// </summary>
        private void CompanyFolderList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectedFolderContainer.Visible = false;

            if (CompanyFolderList.SelectedNode == null)
            {
                return;
            }

            SelectedFolderParentFolder.DataSource = null;

            // The unboxing cast needs Tag to be a boxed long. The tree builders and
            // AddFolder_Click store folder.Id and response.EntityId there.
            var selectedFolderId = (long)CompanyFolderList.SelectedNode.Tag;
            var folders = GatewayFunctions.GetFolderList().Result;
            // Single throws if the node's folder is missing from the fresh list.
            var selectedFolder = folders.Single(x => x.Id == selectedFolderId);

            if (selectedFolder.IsSystem)
            {
                return;
            }

            SelectedFolderPermissionList.Items.Clear();

            // Every permission target is listed, ordered by type and then by name. It is checked
            // when one of the folder's permissions carries its Id in the field that matches its
            // type: 10 maps to ContractSecurityGroupId, 20 to CompanyProfileId and 30 to UserId.
            // Other types are listed unchecked.
            foreach (var target in GatewayFunctions.GetFolderPermissionTargets().Result.OrderBy(x => x.TargetType).ThenBy(x => x.Name).ToList())
            {
                var isChecked = false;

                switch (target.TargetType)
                {
                    case 10:
                        if (selectedFolder.Permissions.Any(x => x.ContractSecurityGroupId.GetValueOrDefault() == target.Id))
                        {
                            isChecked = true;
                        }
                        break;

                    case 20:
                        if (selectedFolder.Permissions.Any(x => x.CompanyProfileId.GetValueOrDefault() == target.Id))
                        {
                            isChecked = true;
                        }
                        break;

                    case 30:
                        if (selectedFolder.Permissions.Any(x => x.UserId.GetValueOrDefault() == target.Id))
                        {
                            isChecked = true;
                        }
                        break;

                    default:
                        break;
                }

                // The target objects themselves are stored, so UpdateFolder_Click can cast
                // CheckedItems back to CustomerStorageFolderPermissionTarget.
                SelectedFolderPermissionList.Items.Add(target, isChecked);
            }

            // Only root folders other than the selected one are offered as parents, which keeps
            // the hierarchy two levels deep. A "<None>" entry with Id 0 comes first.
            var availableParentFolders = folders.Where(x => !x.ParentFolderId.HasValue && x.Id != selectedFolder.Id).ToList();
            availableParentFolders.Insert(0, new CustomerStorageFolder { Id = 0, Name = "<None>" });
            SelectedFolderParentFolder.DataSource = availableParentFolders;
            SelectedFolderParentFolder.ValueMember = "Id";
            SelectedFolderParentFolder.DisplayMember = "Name";
            // A null ParentFolderId becomes 0 and selects "<None>".
            SelectedFolderParentFolder.SelectedValue = selectedFolder.ParentFolderId.GetValueOrDefault();

            SelectedFolderIsPublic.Checked = selectedFolder.IsPublic;

            SelectedFolderContainer.Visible = true;
            SelectedFolderName.Text = CompanyFolderList.SelectedNode.Text;
        }

        /// <summary>
        /// Creates a public root folder, since no ParentFolderId is sent. On success it appends a
        /// node for it at the end of the admin tree, outside the sorted order, until the next
        /// rebuild. The browse tree is updated only on the next tab change.
        /// </summary>
        private void AddFolder_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(NewFolderName.Text))
            {
                MessageBox.Show("Please enter folder name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                var response = GatewayFunctions.CreateStorageFolder(new CustomerStorageFolder { Name = NewFolderName.Text, IsPublic = true }).Result;

                if (response.Success)
                {
                    // The selection is cleared so the edit panel no longer refers to another
                    // folder while the new node is added.
                    CompanyFolderList.SelectedNode = null;
                    SelectedFolderContainer.Visible = false;

                    var folderNode = new TreeNode(NewFolderName.Text);
                    folderNode.Tag = response.EntityId;
                    folderNode.ImageKey = "folderwithoutcontent";
                    folderNode.SelectedImageKey = folderNode.ImageKey;

                    CompanyFolderList.Nodes.Add(folderNode);

                    NewFolderName.Text = "";
                }
                else
                {
                    MessageBox.Show("Unable to create folder: " + response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Cursor = Cursors.Default;
            }
            catch (Exception c)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("An error occured while trying to create your folder. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(c.ToString());
            }
        }

        /// <summary>
        /// Sends a full replacement of the selected folder: name, public flag, the permissions
        /// built from the checked items and the parent. On success it mirrors any change between
        /// root and subfolder in the admin tree. The button sits in the edit panel, which is
        /// visible only after a non-system folder is selected, so SelectedNode and SelectedItem are
        /// set there.
        /// </summary>
        private void UpdateFolder_Click(object sender, EventArgs e)
        {
            var selectedParentFolder = (CustomerStorageFolder)SelectedFolderParentFolder.SelectedItem;

            var selectedFolderId = (long)CompanyFolderList.SelectedNode.Tag;
            var selectedFolderTreeNode = CompanyFolderList.SelectedNode;

            if (string.IsNullOrEmpty(SelectedFolderName.Text))
            {
                MessageBox.Show("Please enter folder name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                var request = new CustomerStorageFolder
                {
                    Name = SelectedFolderName.Text,
                    Id = selectedFolderId,
                    IsPublic = SelectedFolderIsPublic.Checked
                };

                // Each checked target becomes one permission with exactly the id field for its
                // type set. Type codes outside 10, 20 and 30 still add a permission with none of
                // the three set.
                foreach (CustomerStorageFolderPermissionTarget t in SelectedFolderPermissionList.CheckedItems)
                {
                    var permission = new CustomerStorageFolderPermission
                    {
                        Created = DateTime.Now,
                        CustomerStorageFolderId = selectedFolderId
                    };

                    switch (t.TargetType)
                    {
                        case 10:
                            permission.ContractSecurityGroupId = t.Id;
                            break;

                        case 20:
                            permission.CompanyProfileId = t.Id;
                            break;

                        case 30:
                            permission.UserId = t.Id;
                            break;

                        default:
                            break;
                    }

                    request.Permissions.Add(permission);
                }

                // The "<None>" entry has Id 0, so choosing it leaves ParentFolderId null and makes
                // the folder a root.
                if (selectedParentFolder.Id > 0)
                {
                    request.ParentFolderId = selectedParentFolder.Id;
                }

                var response = GatewayFunctions.UpdateStorageFolder(request).Result;

                if (response.Success)
                {
                    CompanyFolderList.SelectedNode.Text = request.Name;

                    // A root that now has a parent is detached and re-added under the root node
                    // whose Tag equals the new parent id. Remove must come first because a
                    // TreeNode can belong to only one collection at a time.
                    if (CompanyFolderList.SelectedNode.Level == 0) //root folder
                    {
                        if (request.ParentFolderId.HasValue) //is root folder but sub folder of other
                        {
                            selectedFolderTreeNode.Remove();

                            var parentFolderNode = CompanyFolderList.Nodes.Cast<TreeNode>().FirstOrDefault(x => Convert.ToInt64(x.Tag) == request.ParentFolderId.Value);

                            parentFolderNode.Nodes.Add(selectedFolderTreeNode);
                        }
                    }

                    // This reads the node's level after any move above. A root just moved under a
                    // parent is now at level 1 but has a ParentFolderId, so it is not moved back.
                    // Only a subfolder whose parent was cleared returns to the roots.
                    if (selectedFolderTreeNode.Level == 1)
                    {
                        if (!request.ParentFolderId.HasValue) //is sub folder but becomes root
                        {
                            selectedFolderTreeNode.Remove();
                            CompanyFolderList.Nodes.Add(selectedFolderTreeNode);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Unable to update folder: " + response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Cursor = Cursors.Default;
            }
            catch (Exception c)
            {
                Cursor = Cursors.Default;
                MessageBox.Show("An error occured while trying to update your folder. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(c.ToString());
            }
        }

        /// <summary>
        /// Refuses deletion when the tree node has child nodes. This check uses the admin tree, not
        /// the server. On success the node is removed and the panel is hidden.
        /// </summary>
        private void DeleteFolder_Click(object sender, EventArgs e)
        {
            var selectedFolderId = (long)CompanyFolderList.SelectedNode.Tag;

            if (CompanyFolderList.SelectedNode.Nodes.Count > 0)
            {
                MessageBox.Show("Unable to delete folder while sub-folders are present.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                Cursor = Cursors.WaitCursor;

                var response = GatewayFunctions.DeleteStorageFolder(new BaseRequest { Id = selectedFolderId }).Result;

                Cursor = Cursors.Default;

                if (response.Success)
                {
                    CompanyFolderList.SelectedNode.Remove();
                    SelectedFolderContainer.Visible = false;
                    CompanyFolderList.SelectedNode = null;
                }
                else
                {
                    MessageBox.Show("Unable to delete folder: " + response.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception c)
            {
                MessageBox.Show("An error occured while trying to update your folder. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(c.ToString());
            }
        }

        /// <summary>
        /// On focus, the explicit colours are reset to Empty so the tree draws its normal selection
        /// again.
        /// </summary>
        private void TreeView_Enter(object sender, EventArgs e)
        {
            TreeView t = (TreeView)sender;

            if (t.SelectedNode != null)
            {
                t.SelectedNode.BackColor = System.Drawing.Color.Empty;
                t.SelectedNode.ForeColor = System.Drawing.Color.Empty;
            }
        }

        /// <summary>
        /// On losing focus, the selected node is painted in highlight colours by hand, so the
        /// chosen folder stays visible while the user works in the edit panel or grid.
        /// </summary>
        private void TreeView_Leave(object sender, EventArgs e)
        {
            TreeView t = (TreeView)sender;

            if (t.SelectedNode != null)
            {
                t.SelectedNode.BackColor = System.Drawing.SystemColors.Highlight;
                t.SelectedNode.ForeColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// Any tab switch refetches folders and rebuilds all three views. This clears both tree
        /// selections, the browse grid, its filters and the admin edit panel. The admin tree is
        /// rebuilt even when its tab has been removed.
        /// </summary>
        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            var folders = GatewayFunctions.GetFolderList().Result;

            UserFolderList.Nodes.Clear();
            UserFileGridView.Rows.Clear();

            BuildUserFolderView(folders);
            BuildAdminFolderView(folders);
            BuildMyFileView();

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reloads the user's own files and refills the grid with those whose folder still appears
        /// in a fresh folder list. The grid, this sorting and the open and promote actions all use
        /// Versions.First() as the file's version, so they depend on the order the gateway returns.
        /// </summary>
        private void BuildMyFileView()
        {
            Cursor = Cursors.WaitCursor;

            MyFileGridView.Rows.Clear();

            CurrentMyFileList = GatewayFunctions.GetMyFiles().Result;
            CurrentMyFileList = CurrentMyFileList.OrderByDescending(x => x.Versions.First().UpdatedWhen).ToList();

            // Files left out here stay in CurrentMyFileList; they just get no row.
            var folders = GatewayFunctions.GetFolderList().Result;

            foreach (var file in CurrentMyFileList)
            {
                //Make sure a folder exists for the file.
                if (folders.Any(x => x.Id == file.FolderId))
                {
                    var row = new List<string>();
                    row.Add(file.Id.ToString());
                    row.Add(file.TemplateName);
                    row.Add(file.StorageName);
                    row.Add(file.Versions.First().UpdatedWhen.ToString());

                    MyFileGridView.Rows.Add(row.ToArray());
                }
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Works out a local path, downloads the content of the file's first version, writes it
        /// there and closes the form through Ctl_OpenFile. Any exception, including one from a
        /// missing row selection, is reported, logged and clears the busy state.
        /// </summary>
        private void OpenMyFile_Click(object sender, EventArgs e)
        {
            try
            {
                var fileId = Convert.ToInt64(MyFileGridView.SelectedRows[0].Cells[0].Value);

                var myFile = CurrentMyFileList.Single(x => x.Id == fileId);

                string localPath = "";

                // In the SaaS environment no dialog is shown. Each open gets a new directory under
                // the Personal folder, named from the current file time, holding
                // TemplateName.docx, so earlier downloads are not overwritten.
                if (Globals.ThisAddIn.EnvironmentIsSaas)
                {
                    var dirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DateTime.Now.ToFileTime().ToString());
                    Directory.CreateDirectory(dirPath);

                    localPath = Path.Combine(dirPath, myFile.TemplateName + ".docx");
                }
                else
                {
                    var save = new SaveFileDialog();
                    save.Filter = "SmartCon Files|*.docx";
                    save.FileName = myFile.StorageName;

                    // Cancelling, or an empty name, returns before any download.
                    if (save.ShowDialog() == DialogResult.Cancel || string.IsNullOrEmpty(save.FileName))
                    {
                        save.Dispose();
                        return;
                    }

                    localPath = save.FileName;

                    save.Dispose();
                }

                GlobalFunctions.SetBusyState(true);

                var download = GatewayFunctions.GetFileVersionContent(myFile.Versions.First().Id).Result;

                GlobalFunctions.SetBusyState(false);

                // File.WriteAllBytes replaces an existing file at the chosen path.
                File.WriteAllBytes(localPath, download.File.FileContent);

                Ctl_OpenFile(this, new Events.OpenFileArgs { FileName = localPath, FileCaption = myFile.StorageName });
            }
            catch (Exception x)
            {
                MessageBox.Show("An error occured while trying to open your file. Please try again later", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog(x.ToString());
                GlobalFunctions.SetBusyState(false);
            }
        }

        /// <summary>
        /// Opens the promote dialog modally for the file's first version. The dialog reports back
        /// through its Tag, and only a successful CustomerStorageFileVersionPromoteResponse reloads
        /// My Files.
        /// </summary>
        private void SaveMyFileAs_Click(object sender, EventArgs e)
        {
            var fileId = Convert.ToInt64(MyFileGridView.SelectedRows[0].Cells[0].Value);

            var myFile = CurrentMyFileList.Single(x => x.Id == fileId);

            var frm = new StorageManagementPromoteVersion(myFile, myFile.Versions.First());
            frm.ShowDialog();

            if (frm.Tag != null && ((CustomerStorageFileVersionPromoteResponse)frm.Tag).Success)
            {
                BuildMyFileView();
                MessageBox.Show("New storage file created based on version", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void MyFileGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Convert.ToInt64 turns an empty cell's null value into 0, which is what the check
            // below relies on.
            var fileId = Convert.ToInt64(MyFileGridView.Rows[e.RowIndex].Cells[0].Value);

            // Mono raises RowEnter before a new row's cells are filled: the row is entered again once they are.
            if (fileId == 0)
            {
                BeginInvoke(new Action(() => MyFileGridView_RowEnter(sender, e)));
                return;
            }

            // Fills the details panel from the file and its first version. The update time is
            // labelled UTC, as in the grid header.
            MySelectedFileContainer.Visible = true;

            var myFile = CurrentMyFileList.Single(x => x.Id == fileId);
            var version = myFile.Versions.First();

            MyFileStorageFolder.Text = myFile.FolderName;
            MyFileStorageName.Text = myFile.StorageName;
            MyFileUpdatedTime.Text = version.UpdatedWhen.ToString() + " (UTC)";
            MyFileUpdatedDevice.Text = version.UpdatedFromDevice;
            MyFileSecurityGroupName.Text = myFile.ContractSecurityGroupName;
            MyFileComment.Text = version.Comment;
        }

        /// <summary>
        /// Only a click on the link cell in column 2, the Name column, opens the properties
        /// overlay.
        /// </summary>
        private void UserFileGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (((DataGridView)sender).Columns[e.ColumnIndex] is DataGridViewLinkColumn)
            {
                if (e.ColumnIndex == 2)
                {
                    ShowStorageFile();
                }
            }
        }

        /// <summary>
        /// Entering another row closes any open overlay, since it belonged to the previously
        /// selected file.
        /// </summary>
        private void UserFileGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;

            if (dg.Controls.Count > 0)
            {
                dg.Controls.Clear();
            }
        }

        private void UserFileGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;

            if (dg.Controls.Count > 0)
            {
                dg.Controls.Clear();
            }

            // Row index -1 is the header row, so header double-clicks only close the overlay.
            if (e.RowIndex == -1)
            {
                return;
            }

            ShowStorageFile();
        }

        /// <summary>
        /// Shows a StorageFile control for the selected row as a child of the grid, at 10,10 and 30
        /// pixels narrower than the grid, so it floats over the rows. Its events are wired after
        /// ShowFile to refresh the folder, close the overlay or open the file. The overlay is
        /// removed by Controls.Clear on row change, sort, Escape or its close event.
        /// </summary>
        private void ShowStorageFile()
        {
            DataGridView dg = UserFileGridView;
            var fileId = Convert.ToInt64(UserFileGridView.SelectedRows[0].Cells[0].Value);

            var file = CurrentUserFileList.Single(x => x.Id == fileId);

            var ctl = new StorageFile
            {
                Left = 10,
                Top = 10,
                Width = dg.Width - 30,
                BorderStyle = BorderStyle.FixedSingle
            };

            dg.Controls.Add(ctl);

            ctl.ShowFile(file, CurrentStorageFolderList, CurrentUserSecurityGroups);
            ctl.RefreshCurrentStorageFolder += Ctl_RefreshCurrentStorageFolder;
            ctl.ClosePropertiesWindow += Uc_ClosePropertiesWindow;
            ctl.OpenFile += Ctl_OpenFile;
        }

        private void Uc_ClosePropertiesWindow(object sender, EventArgs e)
        {
            DataGridView dg = UserFileGridView;

            if (dg.Controls.Count > 0)
            {
                dg.Controls.Clear();
            }
        }

        /// <summary>
        /// Because KeyPreview is on, the form receives Escape before the focused control, and
        /// Escape closes the overlay from anywhere in the form.
        /// </summary>
        private void StorageManagement_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dg = UserFileGridView;

            if (e.KeyCode == Keys.Escape)
            {
                dg.Controls.Clear();
            }
        }

        /// <summary>
        /// Sorting reorders the rows, so the overlay no longer sits beside its file and is removed.
        /// </summary>
        private void UserFileGridView_Sorted(object sender, EventArgs e)
        {
            UserFileGridView.Controls.Clear();
        }

        /// <summary>
        /// Applies the filter values to the already loaded file list without fetching again.
        /// </summary>
        private void UserFolderFilesApplyFilters_Click(object sender, EventArgs e)
        {
            ShowUserStorageFolderContent(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid column order set here is relied on by the handlers. In both grids the hidden
        /// file-id column is index 0, and in the browse grid the Name link column is index 2. The
        /// image-list key names are the ones the tree builders use for ImageKey.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(StorageManagement));
            groupBox1 = new GroupBox();
            AddFolder = new Button();
            NewFolderName = new TextBox();
            tcMain = new TabControl();
            tpMyFiles = new TabPage();
            MyFileGridView = new DataGridView();
            FileId = new DataGridViewTextBoxColumn();
            TemplateName = new DataGridViewTextBoxColumn();
            StorageName = new DataGridViewTextBoxColumn();
            LastSaved = new DataGridViewTextBoxColumn();
            MySelectedFileContainer = new GroupBox();
            label11 = new Label();
            MyFileSecurityGroupName = new Label();
            SaveMyFileAs = new Button();
            label10 = new Label();
            MyFileStorageFolder = new Label();
            label8 = new Label();
            MyFileUpdatedDevice = new Label();
            label7 = new Label();
            label6 = new Label();
            label5 = new Label();
            MyFileComment = new Label();
            MyFileUpdatedTime = new Label();
            MyFileStorageName = new Label();
            OpenMyFile = new Button();
            tpBrowse = new TabPage();
            UserFolderList = new TreeView();
            twImages = new ImageList(components);
            UserFileGridView = new DataGridView();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewLinkColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            LastSavedBy = new DataGridViewTextBoxColumn();
            gbUserFolderFilters = new GroupBox();
            UserFolderFilesApplyFilters = new Button();
            UserStorageFolderFilterDocumentType = new ComboBox();
            label1 = new Label();
            label9 = new Label();
            UserStorageFolderFilterStartDate = new DateTimePicker();
            UserStorageFolderFilterEndDate = new DateTimePicker();
            label12 = new Label();
            tpFolderAdministration = new TabPage();
            SelectedFolderContainer = new GroupBox();
            SelectedFolderPermissionListContainer = new GroupBox();
            SelectedFolderPermissionList = new CheckedListBox();
            SelectedFolderIsPublic = new CheckBox();
            label3 = new Label();
            SelectedFolderParentFolder = new ComboBox();
            UpdateFolder = new Button();
            label2 = new Label();
            SelectedFolderName = new TextBox();
            DeleteFolder = new Button();
            CompanyFolderList = new TreeView();
            lblSecurityGroupList = new Label();
            groupBox1.SuspendLayout();
            tcMain.SuspendLayout();
            tpMyFiles.SuspendLayout();
            ((ISupportInitialize)MyFileGridView).BeginInit();
            MySelectedFileContainer.SuspendLayout();
            tpBrowse.SuspendLayout();
            ((ISupportInitialize)UserFileGridView).BeginInit();
            gbUserFolderFilters.SuspendLayout();
            tpFolderAdministration.SuspendLayout();
            SelectedFolderContainer.SuspendLayout();
            SelectedFolderPermissionListContainer.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(AddFolder);
            groupBox1.Controls.Add(NewFolderName);
            groupBox1.Location = new System.Drawing.Point(3, 364);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(386, 72);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Add folder";
            // 
            // AddFolder
            // 
            AddFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            AddFolder.BackColor = System.Drawing.Color.FromArgb(0, 88, 124);
            AddFolder.Cursor = Cursors.Hand;
            AddFolder.ForeColor = System.Drawing.Color.White;
            AddFolder.Location = new System.Drawing.Point(288, 20);
            AddFolder.Name = "AddFolder";
            AddFolder.Size = new System.Drawing.Size(92, 40);
            AddFolder.TabIndex = 52;
            AddFolder.Text = "Add";
            AddFolder.UseVisualStyleBackColor = false;
            AddFolder.Click += AddFolder_Click;
            // 
            // NewFolderName
            // 
            NewFolderName.Location = new System.Drawing.Point(6, 31);
            NewFolderName.Name = "NewFolderName";
            NewFolderName.Size = new System.Drawing.Size(276, 21);
            NewFolderName.TabIndex = 0;
            // 
            // tcMain
            // 
            tcMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tcMain.Controls.Add(tpMyFiles);
            tcMain.Controls.Add(tpBrowse);
            tcMain.Controls.Add(tpFolderAdministration);
            tcMain.Location = new System.Drawing.Point(12, 34);
            tcMain.Name = "tcMain";
            tcMain.SelectedIndex = 0;
            tcMain.Size = new System.Drawing.Size(849, 446);
            tcMain.TabIndex = 2;
            tcMain.SelectedIndexChanged += tcMain_SelectedIndexChanged;
            // 
            // tpMyFiles
            // 
            tpMyFiles.Controls.Add(MyFileGridView);
            tpMyFiles.Controls.Add(MySelectedFileContainer);
            tpMyFiles.Location = new System.Drawing.Point(4, 22);
            tpMyFiles.Name = "tpMyFiles";
            tpMyFiles.Padding = new Padding(3);
            tpMyFiles.Size = new System.Drawing.Size(841, 420);
            tpMyFiles.TabIndex = 2;
            tpMyFiles.Text = "My Files";
            tpMyFiles.UseVisualStyleBackColor = true;
            // 
            // MyFileGridView
            // 
            MyFileGridView.AllowUserToAddRows = false;
            MyFileGridView.AllowUserToDeleteRows = false;
            MyFileGridView.AllowUserToResizeRows = false;
            MyFileGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            MyFileGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            MyFileGridView.Columns.AddRange(new DataGridViewColumn[] { FileId, TemplateName, StorageName, LastSaved });
            MyFileGridView.Location = new System.Drawing.Point(6, 6);
            MyFileGridView.Name = "MyFileGridView";
            MyFileGridView.RowHeadersVisible = false;
            MyFileGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MyFileGridView.Size = new System.Drawing.Size(501, 408);
            MyFileGridView.TabIndex = 59;
            MyFileGridView.RowEnter += MyFileGridView_RowEnter;
            // 
            // FileId
            // 
            FileId.HeaderText = "FileId";
            FileId.Name = "FileId";
            FileId.Visible = false;
            // 
            // TemplateName
            // 
            TemplateName.HeaderText = "Document Type";
            TemplateName.Name = "TemplateName";
            // 
            // StorageName
            // 
            StorageName.HeaderText = "Name";
            StorageName.Name = "StorageName";
            // 
            // LastSaved
            // 
            LastSaved.HeaderText = "Last saved (UTC)";
            LastSaved.Name = "LastSaved";
            // 
            // MySelectedFileContainer
            // 
            MySelectedFileContainer.Controls.Add(label11);
            MySelectedFileContainer.Controls.Add(MyFileSecurityGroupName);
            MySelectedFileContainer.Controls.Add(SaveMyFileAs);
            MySelectedFileContainer.Controls.Add(label10);
            MySelectedFileContainer.Controls.Add(MyFileStorageFolder);
            MySelectedFileContainer.Controls.Add(label8);
            MySelectedFileContainer.Controls.Add(MyFileUpdatedDevice);
            MySelectedFileContainer.Controls.Add(label7);
            MySelectedFileContainer.Controls.Add(label6);
            MySelectedFileContainer.Controls.Add(label5);
            MySelectedFileContainer.Controls.Add(MyFileComment);
            MySelectedFileContainer.Controls.Add(MyFileUpdatedTime);
            MySelectedFileContainer.Controls.Add(MyFileStorageName);
            MySelectedFileContainer.Controls.Add(OpenMyFile);
            MySelectedFileContainer.Location = new System.Drawing.Point(513, 6);
            MySelectedFileContainer.Name = "MySelectedFileContainer";
            MySelectedFileContainer.Size = new System.Drawing.Size(322, 430);
            MySelectedFileContainer.TabIndex = 58;
            MySelectedFileContainer.TabStop = false;
            MySelectedFileContainer.Text = "Selected file";
            MySelectedFileContainer.Visible = false;
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label11.Location = new System.Drawing.Point(6, 138);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(84, 18);
            label11.TabIndex = 68;
            label11.Text = "Security group";
            // 
            // MyFileSecurityGroupName
            // 
            MyFileSecurityGroupName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MyFileSecurityGroupName.AutoEllipsis = true;
            MyFileSecurityGroupName.Location = new System.Drawing.Point(116, 138);
            MyFileSecurityGroupName.Name = "MyFileSecurityGroupName";
            MyFileSecurityGroupName.Size = new System.Drawing.Size(197, 18);
            MyFileSecurityGroupName.TabIndex = 67;
            MyFileSecurityGroupName.Text = "Storage file";
            // 
            // SaveMyFileAs
            // 
            SaveMyFileAs.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            SaveMyFileAs.BackColor = System.Drawing.Color.FromArgb(0, 88, 124);
            SaveMyFileAs.Cursor = Cursors.Hand;
            SaveMyFileAs.ForeColor = System.Drawing.Color.White;
            SaveMyFileAs.Location = new System.Drawing.Point(217, 185);
            SaveMyFileAs.Name = "SaveMyFileAs";
            SaveMyFileAs.Size = new System.Drawing.Size(99, 40);
            SaveMyFileAs.TabIndex = 66;
            SaveMyFileAs.Text = "Save As";
            SaveMyFileAs.UseVisualStyleBackColor = false;
            SaveMyFileAs.Click += SaveMyFileAs_Click;
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label10.Location = new System.Drawing.Point(6, 45);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(84, 18);
            label10.TabIndex = 65;
            label10.Text = "Storage folder";
            // 
            // MyFileStorageFolder
            // 
            MyFileStorageFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MyFileStorageFolder.AutoEllipsis = true;
            MyFileStorageFolder.Location = new System.Drawing.Point(116, 45);
            MyFileStorageFolder.Name = "MyFileStorageFolder";
            MyFileStorageFolder.Size = new System.Drawing.Size(197, 18);
            MyFileStorageFolder.TabIndex = 64;
            MyFileStorageFolder.Text = "Storage file";
            // 
            // label8
            // 
            label8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label8.Location = new System.Drawing.Point(6, 92);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(84, 18);
            label8.TabIndex = 63;
            label8.Text = "Device";
            // 
            // MyFileUpdatedDevice
            // 
            MyFileUpdatedDevice.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MyFileUpdatedDevice.AutoEllipsis = true;
            MyFileUpdatedDevice.Location = new System.Drawing.Point(116, 92);
            MyFileUpdatedDevice.Name = "MyFileUpdatedDevice";
            MyFileUpdatedDevice.Size = new System.Drawing.Size(197, 18);
            MyFileUpdatedDevice.TabIndex = 62;
            MyFileUpdatedDevice.Text = "Storage file";
            // 
            // label7
            // 
            label7.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label7.Location = new System.Drawing.Point(6, 115);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(84, 18);
            label7.TabIndex = 61;
            label7.Text = "Comment";
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label6.Location = new System.Drawing.Point(6, 69);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(84, 18);
            label6.TabIndex = 60;
            label6.Text = "Updated";
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label5.Location = new System.Drawing.Point(6, 23);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(84, 18);
            label5.TabIndex = 59;
            label5.Text = "Storage file";
            // 
            // MyFileComment
            // 
            MyFileComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MyFileComment.AutoEllipsis = true;
            MyFileComment.Location = new System.Drawing.Point(116, 115);
            MyFileComment.Name = "MyFileComment";
            MyFileComment.Size = new System.Drawing.Size(197, 18);
            MyFileComment.TabIndex = 58;
            MyFileComment.Text = "Storage file";
            // 
            // MyFileUpdatedTime
            // 
            MyFileUpdatedTime.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MyFileUpdatedTime.AutoEllipsis = true;
            MyFileUpdatedTime.Location = new System.Drawing.Point(116, 69);
            MyFileUpdatedTime.Name = "MyFileUpdatedTime";
            MyFileUpdatedTime.Size = new System.Drawing.Size(197, 18);
            MyFileUpdatedTime.TabIndex = 57;
            MyFileUpdatedTime.Text = "Storage file";
            // 
            // MyFileStorageName
            // 
            MyFileStorageName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            MyFileStorageName.AutoEllipsis = true;
            MyFileStorageName.Location = new System.Drawing.Point(116, 23);
            MyFileStorageName.Name = "MyFileStorageName";
            MyFileStorageName.Size = new System.Drawing.Size(197, 18);
            MyFileStorageName.TabIndex = 56;
            MyFileStorageName.Text = "Storage file";
            // 
            // OpenMyFile
            // 
            OpenMyFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            OpenMyFile.BackColor = System.Drawing.Color.FromArgb(0, 88, 124);
            OpenMyFile.Cursor = Cursors.Hand;
            OpenMyFile.ForeColor = System.Drawing.Color.White;
            OpenMyFile.Location = new System.Drawing.Point(116, 185);
            OpenMyFile.Name = "OpenMyFile";
            OpenMyFile.Size = new System.Drawing.Size(99, 40);
            OpenMyFile.TabIndex = 55;
            OpenMyFile.Text = "Open";
            OpenMyFile.UseVisualStyleBackColor = false;
            OpenMyFile.Click += OpenMyFile_Click;
            // 
            // tpBrowse
            // 
            tpBrowse.Controls.Add(UserFolderList);
            tpBrowse.Controls.Add(UserFileGridView);
            tpBrowse.Controls.Add(gbUserFolderFilters);
            tpBrowse.Controls.Add(label12);
            tpBrowse.Location = new System.Drawing.Point(4, 22);
            tpBrowse.Name = "tpBrowse";
            tpBrowse.Padding = new Padding(3);
            tpBrowse.Size = new System.Drawing.Size(841, 420);
            tpBrowse.TabIndex = 0;
            tpBrowse.Text = "Browse files";
            tpBrowse.UseVisualStyleBackColor = true;
            // 
            // UserFolderList
            // 
            UserFolderList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            UserFolderList.ImageKey = "folder.gif";
            UserFolderList.ImageList = twImages;
            UserFolderList.Location = new System.Drawing.Point(3, 55);
            UserFolderList.Name = "UserFolderList";
            UserFolderList.SelectedImageIndex = 0;
            UserFolderList.Size = new System.Drawing.Size(215, 362);
            UserFolderList.TabIndex = 1;
            UserFolderList.AfterSelect += UserFolderList_AfterSelect;
            UserFolderList.Enter += TreeView_Enter;
            UserFolderList.Leave += TreeView_Leave;
            // 
            // twImages
            // 
            twImages.ImageStream = (ImageListStreamer)resources.GetObject("twImages.ImageStream");
            twImages.TransparentColor = System.Drawing.Color.Transparent;
            twImages.Images.SetKeyName(0, "file");
            twImages.Images.SetKeyName(1, "systemfolder");
            twImages.Images.SetKeyName(2, "folderwithoutcontent");
            twImages.Images.SetKeyName(3, "folderwithcontent");
            twImages.Images.SetKeyName(4, "template");
            twImages.Images.SetKeyName(5, "file-noaccess");
            // 
            // UserFileGridView
            // 
            UserFileGridView.AllowUserToAddRows = false;
            UserFileGridView.AllowUserToDeleteRows = false;
            UserFileGridView.AllowUserToResizeRows = false;
            UserFileGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            UserFileGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            UserFileGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            UserFileGridView.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3, dataGridViewTextBoxColumn4, LastSavedBy });
            UserFileGridView.Location = new System.Drawing.Point(224, 55);
            UserFileGridView.Name = "UserFileGridView";
            UserFileGridView.ReadOnly = true;
            UserFileGridView.RowHeadersVisible = false;
            UserFileGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            UserFileGridView.Size = new System.Drawing.Size(610, 362);
            UserFileGridView.TabIndex = 60;
            UserFileGridView.CellContentClick += UserFileGridView_CellContentClick;
            UserFileGridView.CellMouseDoubleClick += UserFileGridView_CellMouseDoubleClick;
            UserFileGridView.RowEnter += UserFileGridView_RowEnter;
            UserFileGridView.Sorted += UserFileGridView_Sorted;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.HeaderText = "FileId";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Visible = false;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "Document Type";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.ActiveLinkColor = System.Drawing.Color.Black;
            dataGridViewTextBoxColumn3.HeaderText = "Name";
            dataGridViewTextBoxColumn3.LinkColor = System.Drawing.Color.Black;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            dataGridViewTextBoxColumn3.Resizable = DataGridViewTriState.True;
            dataGridViewTextBoxColumn3.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewTextBoxColumn3.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.HeaderText = "Last saved (UTC)";
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // LastSavedBy
            // 
            LastSavedBy.HeaderText = "Last Saved By";
            LastSavedBy.Name = "LastSavedBy";
            LastSavedBy.ReadOnly = true;
            // 
            // gbUserFolderFilters
            // 
            gbUserFolderFilters.Controls.Add(UserFolderFilesApplyFilters);
            gbUserFolderFilters.Controls.Add(UserStorageFolderFilterDocumentType);
            gbUserFolderFilters.Controls.Add(label1);
            gbUserFolderFilters.Controls.Add(label9);
            gbUserFolderFilters.Controls.Add(UserStorageFolderFilterStartDate);
            gbUserFolderFilters.Controls.Add(UserStorageFolderFilterEndDate);
            gbUserFolderFilters.Location = new System.Drawing.Point(228, 3);
            gbUserFolderFilters.Name = "gbUserFolderFilters";
            gbUserFolderFilters.Size = new System.Drawing.Size(610, 49);
            gbUserFolderFilters.TabIndex = 68;
            gbUserFolderFilters.TabStop = false;
            gbUserFolderFilters.Text = "Filters";
            gbUserFolderFilters.Visible = false;
            // 
            // UserFolderFilesApplyFilters
            // 
            UserFolderFilesApplyFilters.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            UserFolderFilesApplyFilters.BackColor = System.Drawing.Color.FromArgb(0, 88, 124);
            UserFolderFilesApplyFilters.Cursor = Cursors.Hand;
            UserFolderFilesApplyFilters.ForeColor = System.Drawing.Color.White;
            UserFolderFilesApplyFilters.Location = new System.Drawing.Point(541, 13);
            UserFolderFilesApplyFilters.Name = "UserFolderFilesApplyFilters";
            UserFolderFilesApplyFilters.Size = new System.Drawing.Size(63, 33);
            UserFolderFilesApplyFilters.TabIndex = 67;
            UserFolderFilesApplyFilters.Text = "Apply";
            UserFolderFilesApplyFilters.UseVisualStyleBackColor = false;
            UserFolderFilesApplyFilters.Click += UserFolderFilesApplyFilters_Click;
            // 
            // UserStorageFolderFilterDocumentType
            // 
            UserStorageFolderFilterDocumentType.DropDownStyle = ComboBoxStyle.DropDownList;
            UserStorageFolderFilterDocumentType.FormattingEnabled = true;
            UserStorageFolderFilterDocumentType.Location = new System.Drawing.Point(6, 20);
            UserStorageFolderFilterDocumentType.Name = "UserStorageFolderFilterDocumentType";
            UserStorageFolderFilterDocumentType.Size = new System.Drawing.Size(222, 21);
            UserStorageFolderFilterDocumentType.TabIndex = 64;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(233, 24);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(79, 13);
            label1.TabIndex = 62;
            label1.Text = "Saved between";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(415, 24);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(25, 13);
            label9.TabIndex = 66;
            label9.Text = "and";
            // 
            // UserStorageFolderFilterStartDate
            // 
            UserStorageFolderFilterStartDate.CustomFormat = "";
            UserStorageFolderFilterStartDate.Format = DateTimePickerFormat.Short;
            UserStorageFolderFilterStartDate.Location = new System.Drawing.Point(318, 20);
            UserStorageFolderFilterStartDate.Name = "UserStorageFolderFilterStartDate";
            UserStorageFolderFilterStartDate.Size = new System.Drawing.Size(96, 21);
            UserStorageFolderFilterStartDate.TabIndex = 61;
            // 
            // UserStorageFolderFilterEndDate
            // 
            UserStorageFolderFilterEndDate.CustomFormat = "";
            UserStorageFolderFilterEndDate.Format = DateTimePickerFormat.Short;
            UserStorageFolderFilterEndDate.Location = new System.Drawing.Point(442, 20);
            UserStorageFolderFilterEndDate.Name = "UserStorageFolderFilterEndDate";
            UserStorageFolderFilterEndDate.Size = new System.Drawing.Size(96, 21);
            UserStorageFolderFilterEndDate.TabIndex = 65;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(3, 8);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(153, 13);
            label12.TabIndex = 67;
            label12.Text = "Storage folders assigned to you";
            // 
            // tpFolderAdministration
            // 
            tpFolderAdministration.Controls.Add(SelectedFolderContainer);
            tpFolderAdministration.Controls.Add(CompanyFolderList);
            tpFolderAdministration.Controls.Add(groupBox1);
            tpFolderAdministration.Location = new System.Drawing.Point(4, 22);
            tpFolderAdministration.Name = "tpFolderAdministration";
            tpFolderAdministration.Padding = new Padding(3);
            tpFolderAdministration.Size = new System.Drawing.Size(841, 420);
            tpFolderAdministration.TabIndex = 1;
            tpFolderAdministration.Text = "Manage folders and permissions";
            tpFolderAdministration.UseVisualStyleBackColor = true;
            // 
            // SelectedFolderContainer
            // 
            SelectedFolderContainer.Controls.Add(SelectedFolderPermissionListContainer);
            SelectedFolderContainer.Controls.Add(SelectedFolderIsPublic);
            SelectedFolderContainer.Controls.Add(label3);
            SelectedFolderContainer.Controls.Add(SelectedFolderParentFolder);
            SelectedFolderContainer.Controls.Add(UpdateFolder);
            SelectedFolderContainer.Controls.Add(label2);
            SelectedFolderContainer.Controls.Add(SelectedFolderName);
            SelectedFolderContainer.Controls.Add(DeleteFolder);
            SelectedFolderContainer.Location = new System.Drawing.Point(395, 6);
            SelectedFolderContainer.Name = "SelectedFolderContainer";
            SelectedFolderContainer.Size = new System.Drawing.Size(440, 430);
            SelectedFolderContainer.TabIndex = 2;
            SelectedFolderContainer.TabStop = false;
            SelectedFolderContainer.Text = "Selected Folder";
            SelectedFolderContainer.Visible = false;
            // 
            // SelectedFolderPermissionListContainer
            // 
            SelectedFolderPermissionListContainer.Controls.Add(SelectedFolderPermissionList);
            SelectedFolderPermissionListContainer.Location = new System.Drawing.Point(10, 98);
            SelectedFolderPermissionListContainer.Name = "SelectedFolderPermissionListContainer";
            SelectedFolderPermissionListContainer.Size = new System.Drawing.Size(424, 280);
            SelectedFolderPermissionListContainer.TabIndex = 60;
            SelectedFolderPermissionListContainer.TabStop = false;
            SelectedFolderPermissionListContainer.Text = "Folder permissions";
            // 
            // SelectedFolderPermissionList
            // 
            SelectedFolderPermissionList.FormattingEnabled = true;
            SelectedFolderPermissionList.Location = new System.Drawing.Point(6, 14);
            SelectedFolderPermissionList.Name = "SelectedFolderPermissionList";
            SelectedFolderPermissionList.Size = new System.Drawing.Size(412, 260);
            SelectedFolderPermissionList.TabIndex = 0;
            // 
            // SelectedFolderIsPublic
            // 
            SelectedFolderIsPublic.AutoSize = true;
            SelectedFolderIsPublic.Location = new System.Drawing.Point(282, 75);
            SelectedFolderIsPublic.Name = "SelectedFolderIsPublic";
            SelectedFolderIsPublic.Size = new System.Drawing.Size(152, 17);
            SelectedFolderIsPublic.TabIndex = 59;
            SelectedFolderIsPublic.Text = "Available to all in company";
            SelectedFolderIsPublic.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(7, 51);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(69, 13);
            label3.TabIndex = 58;
            label3.Text = "Parent folder";
            // 
            // SelectedFolderParentFolder
            // 
            SelectedFolderParentFolder.DropDownStyle = ComboBoxStyle.DropDownList;
            SelectedFolderParentFolder.FormattingEnabled = true;
            SelectedFolderParentFolder.Location = new System.Drawing.Point(101, 48);
            SelectedFolderParentFolder.Name = "SelectedFolderParentFolder";
            SelectedFolderParentFolder.Size = new System.Drawing.Size(333, 21);
            SelectedFolderParentFolder.TabIndex = 57;
            // 
            // UpdateFolder
            // 
            UpdateFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            UpdateFolder.BackColor = System.Drawing.Color.FromArgb(0, 88, 124);
            UpdateFolder.Cursor = Cursors.Hand;
            UpdateFolder.ForeColor = System.Drawing.Color.White;
            UpdateFolder.Location = new System.Drawing.Point(204, 384);
            UpdateFolder.Name = "UpdateFolder";
            UpdateFolder.Size = new System.Drawing.Size(112, 40);
            UpdateFolder.TabIndex = 56;
            UpdateFolder.Text = "Update";
            UpdateFolder.UseVisualStyleBackColor = false;
            UpdateFolder.Click += UpdateFolder_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(7, 25);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(35, 13);
            label2.TabIndex = 55;
            label2.Text = "Name";
            // 
            // SelectedFolderName
            // 
            SelectedFolderName.Location = new System.Drawing.Point(101, 22);
            SelectedFolderName.Name = "SelectedFolderName";
            SelectedFolderName.Size = new System.Drawing.Size(333, 21);
            SelectedFolderName.TabIndex = 54;
            // 
            // DeleteFolder
            // 
            DeleteFolder.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            DeleteFolder.BackColor = System.Drawing.Color.FromArgb(0, 88, 124);
            DeleteFolder.Cursor = Cursors.Hand;
            DeleteFolder.ForeColor = System.Drawing.Color.White;
            DeleteFolder.Location = new System.Drawing.Point(322, 384);
            DeleteFolder.Name = "DeleteFolder";
            DeleteFolder.Size = new System.Drawing.Size(112, 40);
            DeleteFolder.TabIndex = 53;
            DeleteFolder.Text = "Delete";
            DeleteFolder.UseVisualStyleBackColor = false;
            DeleteFolder.Click += DeleteFolder_Click;
            // 
            // CompanyFolderList
            // 
            CompanyFolderList.ImageIndex = 0;
            CompanyFolderList.ImageList = twImages;
            CompanyFolderList.Location = new System.Drawing.Point(6, 6);
            CompanyFolderList.Name = "CompanyFolderList";
            CompanyFolderList.SelectedImageIndex = 0;
            CompanyFolderList.Size = new System.Drawing.Size(383, 372);
            CompanyFolderList.TabIndex = 1;
            CompanyFolderList.AfterSelect += CompanyFolderList_AfterSelect;
            CompanyFolderList.Enter += TreeView_Enter;
            CompanyFolderList.Leave += TreeView_Leave;
            // 
            // lblSecurityGroupList
            // 
            lblSecurityGroupList.AutoSize = true;
            lblSecurityGroupList.Location = new System.Drawing.Point(9, 9);
            lblSecurityGroupList.Name = "lblSecurityGroupList";
            lblSecurityGroupList.Size = new System.Drawing.Size(118, 13);
            lblSecurityGroupList.TabIndex = 60;
            lblSecurityGroupList.Text = "SecurityGroupOverview";
            // 
            // StorageManagement
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(873, 492);
            Controls.Add(lblSecurityGroupList);
            Controls.Add(tcMain);
            Font = new System.Drawing.Font("Calibri", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StorageManagement";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SmartCon Storage Management";
            Load += StorageManagement_Load;
            KeyDown += StorageManagement_KeyDown;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tcMain.ResumeLayout(false);
            tpMyFiles.ResumeLayout(false);
            ((ISupportInitialize)MyFileGridView).EndInit();
            MySelectedFileContainer.ResumeLayout(false);
            tpBrowse.ResumeLayout(false);
            tpBrowse.PerformLayout();
            ((ISupportInitialize)UserFileGridView).EndInit();
            gbUserFolderFilters.ResumeLayout(false);
            gbUserFolderFilters.PerformLayout();
            tpFolderAdministration.ResumeLayout(false);
            SelectedFolderContainer.ResumeLayout(false);
            SelectedFolderContainer.PerformLayout();
            SelectedFolderPermissionListContainer.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
