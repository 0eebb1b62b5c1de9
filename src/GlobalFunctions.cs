using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Forms;
using ZALBEFEN.Addins.WindowsWordAddin.Models.Client;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace ZALBEFEN.Addins.WindowsWordAddin
{
    public static class GlobalFunctions
    {
        private static readonly object logLock = new object();

        /// <summary>
        /// The folder of the add-in's own files (log, client state, token cache); created on first
        /// use.
        /// </summary>
        public static string ApplicationDataFolder
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SmartCon");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private static string ClientStateFile => Path.Combine(ApplicationDataFolder, "ClientState.json");

        /// <summary>
        /// Appends a timestamped line to SmartCon.log. A log that cannot be written is skipped, so
        /// logging never breaks the caller.
        /// </summary>
        public static void WriteApplicationLog(string message)
        {
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(Path.Combine(ApplicationDataFolder, "SmartCon.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The saved client state, or the defaults when none is saved or it cannot be read.
        /// </summary>
        public static ClientState ReadClientState()
        {
            try
            {
                if (File.Exists(ClientStateFile))
                    return JsonConvert.DeserializeObject<ClientState>(File.ReadAllText(ClientStateFile)) ?? new ClientState();
            }
            catch (Exception ex)
            {
                WriteApplicationLog("Unable to read client state, using defaults: " + ex.Message);
            }

            return new ClientState();
        }

        public static void WriteClientState()
        {
            File.WriteAllText(ClientStateFile, JsonConvert.SerializeObject(Globals.ThisAddIn.ClientState, Formatting.Indented));
        }

        public static void SetBusyState(bool busy)
        {
            Cursor.Current = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        public static void ShowGlobalMessage(string title, string message, bool isHtml)
        {
            if (isHtml)
            {
                using (var dialog = new InformationDialogueHtml())
                {
                    dialog.Text = title;
                    dialog.ShowHtml(message);
                    dialog.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public static string GetDocumentIdentifier()
        {
            return GetActiveDocumentProperty(ConfigurationManager.AppSettings["Document.SmartContractIdentifierKey"]);
        }

        public static string GetStorageRevisionIdentifier()
        {
            return GetActiveDocumentProperty(ConfigurationManager.AppSettings["Document.SmartContractTrackedStorageVersionIdentifierKey"]);
        }

        /// <summary>
        /// Writes the tracked storage version into the active document's custom properties; an
        /// empty value stops tracking.
        /// </summary>
        public static void SetStorageRevisionIdentifier(string identifier)
        {
            var document = GetActiveDocument();
            if (document == null)
                return;

            var key = ConfigurationManager.AppSettings["Document.SmartContractTrackedStorageVersionIdentifierKey"];
            var properties = (Office.DocumentProperties)document.CustomDocumentProperties;

            foreach (Office.DocumentProperty property in properties)
            {
                if (property.Name == key)
                {
                    property.Value = identifier ?? "";
                    return;
                }
            }

            if (!string.IsNullOrEmpty(identifier))
                properties.Add(key, false, Office.MsoDocProperties.msoPropertyTypeString, identifier);
        }

        /// <summary>
        /// The active document's content as saved to a temporary copy, which includes unsaved
        /// changes. Null when there is no document or it cannot be written; with showError the
        /// CloudFileAccessError setting is shown then.
        /// </summary>
        public static byte[] SaveAndReadCurrentDocument(bool showError = false)
        {
            var document = GetActiveDocument();
            if (document == null)
                return null;

            var tempFile = Path.GetTempFileName();

            try
            {
                ((IPersistFile)document).Save(tempFile, false);
                return File.ReadAllBytes(tempFile);
            }
            catch (Exception ex)
            {
                WriteApplicationLog("Unable to read current document: " + ex.ToString());

                if (showError)
                {
                    string message = null;
                    Globals.ThisAddIn.CurrentApplicationState?.GlobalSettings?.TryGetValue("Addin.Document.CloudFileAccessError", out message);
                    ShowGlobalMessage("Unable to read the current document", message ?? ex.Message, true);
                }

                return null;
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        /// <summary>
        /// Stores the active document with the request, its file and this device filled in. Null
        /// when the document cannot be read.
        /// </summary>
        public static CustomerStorageFileSaveResponse SaveCurrentDocumentToStorage(CustomerStorageFileSaveRequest request)
        {
            SetBusyState(true);

            try
            {
                var fileBytes = SaveAndReadCurrentDocument(true);
                if (fileBytes == null)
                    return null;

                request.DeviceName = Environment.MachineName;
                request.File = new ClientFile { FileName = Globals.ThisAddIn.Application.ActiveDocument.Name, FileContent = fileBytes };

                return GatewayFunctions.SaveStorageFile(request).Result;
            }
            finally
            {
                SetBusyState(false);
            }
        }

        /// <summary>
        /// True when the active document is saved under a local (or network) path, false for a
        /// new unsaved document or one opened from a web location.
        /// </summary>
        public static bool IsCurrentDocumentStoredLocally()
        {
            var document = GetActiveDocument();

            return document != null && !string.IsNullOrEmpty(document.Path) && Path.IsPathRooted(document.FullName);
        }

        /// <summary>
        /// Asks the user, then closes every open document; false when the user declines.
        /// </summary>
        public static bool CloseAllDocuments()
        {
            var application = Globals.ThisAddIn.Application;
            if (application.Documents.Count == 0)
                return true;

            if (MessageBox.Show("All open documents will be closed before continuing. Continue?", "Close documents", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;

            var documents = new List<Word.Document>();
            foreach (Word.Document document in application.Documents)
                documents.Add(document);

            foreach (var document in documents)
                ((Word._Document)document).Close();

            return true;
        }

        public static void EnforceSmartconTaskPane()
        {
            Globals.ThisAddIn.EnforceSmartconTaskPane();
        }

        /// <summary>
        /// Largest extra PDF a print request may carry, in KB; 0 when the setting is missing.
        /// </summary>
        public static int GetPrintingAdditionalDocumentMaxSize()
        {
            string value = null;
            Globals.ThisAddIn.CurrentApplicationState?.GlobalSettings?.TryGetValue("Addin.Printing.AdditionalDocumentMaxSize", out value);

            int size;
            return int.TryParse(value, out size) ? size : 0;
        }

        /// <summary>
        /// Selects the named bookmark of the active document (names compared ignoring case) and
        /// scrolls it into view.
        /// </summary>
        public static void SelectBookmarkRange(string bookmarkName)
        {
            var document = GetActiveDocument();
            if (document == null || string.IsNullOrEmpty(bookmarkName))
                return;

            foreach (Word.Bookmark bookmark in document.Bookmarks)
            {
                if (string.Equals(bookmark.Name, bookmarkName, StringComparison.OrdinalIgnoreCase))
                {
                    bookmark.Range.Select();
                    document.ActiveWindow.ScrollIntoView(bookmark.Range);
                    return;
                }
            }
        }

        /// <summary>
        /// Has the service set the author of every revision in the current document. The result
        /// replaces the current document (closed, overwritten and opened again) when outputFile is
        /// empty, else it is written to outputFile.
        /// </summary>
        public static void SetRevisionsAuthorName(string authorName, string outputFile)
        {
            var fileBytes = SaveAndReadCurrentDocument(true);
            if (fileBytes == null)
                return;

            var response = GatewayFunctions.SetRevisionsAuthor(new RevisionSetAuthorRequest { FileContent = fileBytes, AuthorName = authorName }).Result;

            if (response == null || !response.Success || response.FileData == null)
            {
                MessageBox.Show(response?.Message ?? "Unable to set the author of the revisions", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(outputFile))
            {
                var document = Globals.ThisAddIn.Application.ActiveDocument;
                var documentFile = document.FullName;

                ((Word._Document)document).Close();
                File.WriteAllBytes(documentFile, response.FileData);
                Globals.ThisAddIn.Application.Documents.Open(documentFile);
            }
            else
            {
                File.WriteAllBytes(outputFile, response.FileData);
            }

            WriteApplicationLog("Revisions author set to " + authorName);
        }

        /// <summary>
        /// True when the active document carries a document identifier and the service confirms
        /// that the signed-in user may work on that contract.
        /// </summary>
        public static bool VerifyDocumentContext(bool showMessage)
        {
            var documentKey = GetDocumentIdentifier();

            return !string.IsNullOrEmpty(documentKey) && GatewayFunctions.ConfirmDocumentOwnership(documentKey).Result;
        }

        public static void ClearActiveDocumentReverseChangeBookmarks()
        {
            var document = GetActiveDocument();
            if (document != null)
                ClearDocumentReverseChangeBookmarks(document);
        }

        /// <summary>
        /// Deletes the bookmarks (named "bscrev_...") that mark reversed changes.
        /// </summary>
        public static void ClearDocumentReverseChangeBookmarks(Word.Document document)
        {
            var bookmarks = new List<Word.Bookmark>();

            foreach (Word.Bookmark bookmark in document.Bookmarks)
            {
                if (bookmark.Name.StartsWith("bscrev_"))
                    bookmarks.Add(bookmark);
            }

            foreach (var bookmark in bookmarks)
                bookmark.Delete();
        }

        private static Word.Document GetActiveDocument()
        {
            var application = Globals.ThisAddIn.Application;

            return application.Documents.Count > 0 ? application.ActiveDocument : null;
        }

        private static string GetActiveDocumentProperty(string name)
        {
            var document = GetActiveDocument();
            if (document == null || string.IsNullOrEmpty(name))
                return "";

            foreach (Office.DocumentProperty property in (Office.DocumentProperties)document.CustomDocumentProperties)
            {
                if (property.Name == name)
                    return Convert.ToString((object)property.Value) ?? "";
            }

            return "";
        }
    }
}
