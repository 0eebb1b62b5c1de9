/*
 * Lets the user pick a contract security group, a template type and a template, asks the gateway
 * to generate a contract, then saves it to a local folder or to online storage and opens it in
 * Word. Load removes storage tabs based on the environment and the storage limit, then starts a
 * one-shot timer whose tick fills the lists and restores the last-used type and template from
 * client state. Changing the type rebinds the template list, and changing the template rebuilds
 * the suggested file name. Creating a document remembers the chosen type and template, writes the
 * returned bytes, logs a download event and opens the file.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin.Controls
{
    public partial class NewContract : UserControl
    {
        public NewContract()
        {
            InitializeComponent();
        }

        private void NewContract_Load(object sender, EventArgs e)
        {
            // Index 0 is the local storage tab, because the designer adds it first.
            if (Globals.ThisAddIn.EnvironmentIsSaas)
            {
                // Saas only gets online storage
                tcStorageOption.TabPages.RemoveAt(0);
            }

            if (Globals.ThisAddIn.CurrentUserState.Identity.CustomerStorageMBLimit == 0)
            {
                // No storage for contracts
                tcStorageOption.TabPages.Remove(tpSmartConStorage);
            }

            // The gateway calls run from a timer tick 200 ms later rather than inside Load itself.
            var timer = new Timer { Interval = 200 };
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        /// <summary>
        /// The timer is stopped before any work, so the loading below runs only once per Load.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();

            try
            {
                GlobalFunctions.SetBusyState(true);

                // Result blocks the UI thread until the gateway answers. Only non-guest groups are
                // kept, and an empty list still gets bound after the warning.
                var contractSecurityGroups =
                    GatewayFunctions
                        .GetContractSecurityGroups()
                        .Result
                        .Where(x => x.Guest == false)
                        .ToList();

                if (contractSecurityGroups.Count == 0)
                {
                    MessageBox.Show("You are not assigned to any contract security groups granting create document rights", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ContractSecurityGroupList.DataSource = contractSecurityGroups;

                StorageFolderList.DataSource = Globals.ThisAddIn.CurrentUserState.StorageFolders.OrderBy(x => x.Name).ToList();

                var result = GatewayFunctions.GetTemplateTypesAndTemplates().Result;

                // Defaults to the Desktop and is replaced by the folder saved from the last local
                // save, if there is one.
                NewContractOutputFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                if (!string.IsNullOrEmpty(Globals.ThisAddIn.ClientState.NewContractDocumentFolder)) 
                { 
                    NewContractOutputFolder.Text = Globals.ThisAddIn.ClientState.NewContractDocumentFolder;
                }

                // If the gateway returns no types, both lists stay unbound. The first type's
                // templates are bound only when it has some.
                if (result.Count > 0)
                {
                    TemplateTypeList.DataSource = result;

                    if (result.First().Templates.Count > 0)
                    {
                        TemplateList.DataSource = result.First().Templates;
                    }
                }

                // Restoring the last selection is best effort. If a saved id is missing, FindIndex
                // gives -1 and the selection clears. For example, with a saved type id of 7 that
                // is no longer returned, SelectedItem becomes null, the dereference throws, and
                // the empty catch leaves the defaults in place.
                try
                {
                    var lastTemplateTypeId = Globals.ThisAddIn.ClientState.LastContractTemplateTypeId;
                    var lastTemplateId = Globals.ThisAddIn.ClientState.LastContractTemplateId;

                    if (lastTemplateTypeId > 0)
                    {
                        TemplateTypeList.SelectedIndex = result.FindIndex(x => x.Id == lastTemplateTypeId);
                    }

                    if (lastTemplateId > 0)
                    {
                        var selTempType = (DownloadTemplateTypeViewModel)TemplateTypeList.SelectedItem;
                        TemplateList.SelectedIndex = selTempType.Templates.FindIndex(x => x.Id == lastTemplateId);
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // The busy state is cleared even when a gateway call throws.
                GlobalFunctions.SetBusyState(false);
            }
        }

        private void TemplateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The name is cleared first so that a missing template or group leaves it blank. With
            // group "Sales" and template "NDA", it becomes "(Sales)-NDA.docx". It is rebuilt only
            // when the template selection changes.
            NewContractOutputFileName.Text = "";

            if (TemplateList.SelectedItem != null && ContractSecurityGroupList.SelectedItem != null)
            {
                NewContractOutputFileName.Text = string.Format("({0})-{1}.docx",
                    ((ContractSecurityGroupModel)ContractSecurityGroupList.SelectedItem).Name,
                    ((DownloadTemplateViewModel)TemplateList.SelectedItem).Name);
            }
        }

        private void TemplateTypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is unbound first so that a type with no templates does not keep showing the
            // previous type's templates.
            TemplateList.DataSource = null;

            if (TemplateTypeList.SelectedItem != null && ((DownloadTemplateTypeViewModel)TemplateTypeList.SelectedItem).Templates.Count > 0)
            {
                TemplateList.DataSource = ((DownloadTemplateTypeViewModel)TemplateTypeList.SelectedItem).Templates;
            }
        }

        private void BrowseFolders_Click(object sender, EventArgs e)
        {
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                var result = folderBrowserDialog.ShowDialog();
                // Cancelling, or confirming with no path, keeps the current folder text.
                if (result == DialogResult.Cancel || string.IsNullOrEmpty(folderBrowserDialog.SelectedPath)) { return; }

                NewContractOutputFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void CreateDocument_Click(object sender, EventArgs e)
        {
            try
            {
                if (Globals.ThisAddIn.EnvironmentIsSaas)
                {
                    // If we're saas, make sure all docs are closed before we create new doc because
                    // you cannot open the file from client into Office (doc gets inserted into other document)

                    if (Globals.ThisAddIn.Application.Documents.Count > 0)
                    {
                        if (GlobalFunctions.CloseAllDocuments() == false) { return; }
                    }
                }

                var selectedCSGroup = (ContractSecurityGroupModel)ContractSecurityGroupList.SelectedItem;
                var selectedTemplate = (DownloadTemplateViewModel)TemplateList.SelectedItem;

                // A template is either a customer storage version or a template image, so only the
                // matching id is sent and the other is 0. A storage version with Id 42 gives
                // CustomerStorageVersionId 42 and TemplateImageId 0.
                var docRequest = new DocumentCreateRequest
                {
                    ContractSecurityGroupId = selectedCSGroup.Id,
                    CustomerStorageVersionId = selectedTemplate.IsCustomerStorageVersion ? selectedTemplate.Id : 0,
                    TemplateImageId = selectedTemplate.IsCustomerStorageVersion ? 0 : selectedTemplate.Id
                };

                GlobalFunctions.SetBusyState(true);
                // Result blocks until the generated file bytes come back.
                var createContractResponse = GatewayFunctions.CreateContract(docRequest).Result;
                GlobalFunctions.SetBusyState(false);

                // The choice is saved before the storage branch, so it is remembered even if the
                // missing storage name check below returns early.
                Globals.ThisAddIn.ClientState.LastContractTemplateId = Convert.ToInt32(selectedTemplate.Id);
                Globals.ThisAddIn.ClientState.LastContractTemplateTypeId = Convert.ToInt32(((DownloadTemplateTypeViewModel)TemplateTypeList.SelectedItem).Id);
                GlobalFunctions.WriteClientState();

                // The tabs are told apart by Name, because the local tab may have been removed and
                // indexes shift.
                if (tcStorageOption.SelectedTab.Name == tpSmartConStorage.Name)
                {
                    // Save to online storage
                    if (string.IsNullOrEmpty(StorageName.Text))
                    {
                        MessageBox.Show("Please enter storage name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Each online save gets its own new folder under Documents, named from the
                    // current file time, to hold the local copy that Word opens.
                    string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    DateTime buildTime = DateTime.Now;
                    long date_as_filetime = buildTime.ToFileTime();
                    string tempFolderPath = Path.Combine(documentsFolder, date_as_filetime.ToString());
                    Directory.CreateDirectory(tempFolderPath);

                    // The file time is read again here, so the file name's number can differ from
                    // the folder's number.
                    string filename = selectedTemplate.Name + "_" + DateTime.Now.ToFileTime() + ".docx";

                    // The generated bytes are uploaded to the chosen storage folder first. The
                    // local copy is written only after the upload call returns.
                    var saveResponse = GatewayFunctions.SaveStorageFile(new CustomerStorageFileSaveRequest
                    {
                        VersionId = 0,
                        StorageName = StorageName.Text,
                        CustomerFolderId = ((CustomerStorageFolder)StorageFolderList.SelectedItem).Id,
                        Comment = "",
                        DeviceName = Environment.MachineName,
                        File = new ClientFile
                        {
                            FileName = filename,
                            FileContent = createContractResponse.FileData
                        }
                    }).Result;

                    var localFilePath = Path.Combine(tempFolderPath, filename);
                    System.IO.File.WriteAllBytes(localFilePath, createContractResponse.FileData);

                    FileInfo f = new FileInfo(localFilePath);
                    var downloadResponse = GatewayFunctions.CreateContractDownloadEventLogEntry(selectedTemplate.Id, f.Name).Result;

                    Globals.ThisAddIn.Application.Documents.Open(localFilePath);

                    // Uses the tracking identifier returned by the upload, after the local copy
                    // has been opened.
                    GlobalFunctions.SetStorageRevisionIdentifier(saveResponse.StorageTrackingIdentifier);
                }
                else
                {
                    // Uses the file name box as it stands, including any edits by the user.
                    // WriteAllBytes replaces an existing file with the same name.
                    var outputFile = Path.Combine(NewContractOutputFolder.Text, NewContractOutputFileName.Text);
                    File.WriteAllBytes(outputFile, createContractResponse.FileData);

                    // The folder is remembered only after the write succeeds, and it becomes the
                    // default on the next load.
                    Globals.ThisAddIn.ClientState.NewContractDocumentFolder = NewContractOutputFolder.Text;
                    GlobalFunctions.WriteClientState();

                    FileInfo f = new FileInfo(outputFile);
                    var downloadResponse = GatewayFunctions.CreateContractDownloadEventLogEntry(selectedTemplate.Id, f.Name).Result;

                    Globals.ThisAddIn.Application.Documents.Open(outputFile);
                }
            }
            catch (Exception ex)
            {
                // Any failure in either branch ends here, including gateway exceptions surfaced
                // through Result, and the full exception text is written to the application log.
                MessageBox.Show("An error occured, and your contract could not be saved", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                GlobalFunctions.WriteApplicationLog("Unable to create new contract: " + ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
