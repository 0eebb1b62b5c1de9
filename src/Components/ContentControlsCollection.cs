/*
 * Keeps the list of Word documents the add-in tracks. It saves each document's protection type
 * when the document is added, so ResetProtection can apply it again later. It also remembers a
 * current content control, which is dropped once it becomes invalid or its document is removed.
 * PopulateDependentContentControls reads a list control's selected ID and loads defaults for the
 * related controls. It asks before overwriting text a user has typed, and writes all of this
 * inside one undo record. Other methods show or hide placeholder text and hide drop-down controls
 * whose text matches a key.
 */
using ZALBEFEN.Addins.WindowsWordAddin.Repositories;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    class ContentControlsCollection : List<Document>
    {
        #region Properties

        private ContentControl _CurrentContentControl = null;
        /// <summary>
        /// The getter clears the stored control as soon as IsValid fails. Callers therefore get
        /// null instead of a stale COM object.
        /// </summary>
        private ContentControl CurrentContentControl
        {
            get
            {
                if(_CurrentContentControl != null)
                {
                    if(_CurrentContentControl.IsValid())
                        return _CurrentContentControl;
                  _CurrentContentControl = null;
                }
                return null;
            }
            set
            {
                _CurrentContentControl = value;
            }
        }

        #endregion

        #region Private Attributtes

        /// <summary>
        /// Saved protection type of each tracked document. AddDoc takes it, UpdateDocProtection
        /// refreshes it, and ResetProtection applies it again.
        /// </summary>
        private Dictionary<Document, WdProtectionType> dicProtection = new Dictionary<Document, WdProtectionType>();

        #endregion

        #region Internal Methods

        /// <summary>
        /// A document already in the list is ignored. The list and the protection map are always
        /// changed together, so they hold the same documents.
        /// </summary>
        internal void AddDoc(Document doc)
        {
            if(!Contains(doc))
            {
                this.Add(doc);
                dicProtection.Add(doc, doc.ProtectionType);
            }
        }

        /// <summary>
        /// The current control is cleared if it belongs to this document, using the ID-based
        /// Contains. The document then leaves both the list and the protection map.
        /// </summary>
        internal void RemoveDoc(Document doc)
        {
            if(Contains(doc))
            {
                if(CurrentContentControl != null && doc.ContentControls.Contains(CurrentContentControl))
                    CurrentContentControl = null;
                this.Remove(doc);
                dicProtection.Remove(doc);
            }
        }

        /// <summary>
        /// Only documents already tracked are updated. Errors are traced and not thrown.
        /// </summary>
        internal void UpdateDocProtection(Document doc)
        {
            try
            {
                if(doc != null && dicProtection.ContainsKey(doc))
                    dicProtection[doc] = doc.ProtectionType;
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Runs only for a drop-down list or combo box that has a selected entry. A null argument
        /// falls back to the current control.
        /// </summary>
        internal void PopulateDependentContentControls(ContentControl ctrlActive = null)
        {
            if(ctrlActive == null)
                ctrlActive = CurrentContentControl;
            if(ctrlActive != null)
                if(ctrlActive.Type == WdContentControlType.wdContentControlDropdownList || ctrlActive.Type == WdContentControlType.wdContentControlComboBox)
                {
                    var item = ctrlActive.GetSelectedEntry();
                    if(item != null)
                    {
                        // Opens one custom undo record, so all the dependent changes undo
                        // together. It is closed below on every path, an exception included.
                        Globals.ThisAddIn.Application.UndoRecord.StartCustomRecord(string.Format((new SettingRepository()).GetSetting("UndoRedo_ContentControlReplace_Label"), item.Text));
                        try
                        {
                            // The entry's value is the data-set ID written by Populate, and a
                            // blank value means 0. A non-numeric value makes int.Parse throw, and
                            // the finally block still closes the undo record.
                            int iID = string.IsNullOrWhiteSpace(item.Value) ? 0 : int.Parse(item.Value);

                            List<ContentControl> lst = ctrlActive.GetRelatedControls(null, ContentControlExtensions.EDependentType.All);

                            if(lst.Count > 0)
                            {
                                // An ID of 0 clears every related control and then the active
                                // control itself, without asking first.
                                if(iID == 0)
                                {
                                    foreach(ContentControl cc in lst)
                                        cc.Reset();
                                    ctrlActive.Reset();
                                }
                                else
                                {
                                    var ccTag = ctrlActive.GetSmartTag();

                                    var dic = new Dictionary<ContentControl, ContentControlValue>();
                                    bool bConfirm = false;

                                    // The first pass loads defaults but writes nothing. It flags a
                                    // confirmation when a control shows its own text, not its
                                    // placeholder, and that text differs from the new default. For
                                    // example, a control showing "Berlin" with a default of
                                    // "Paris" sets bConfirm.
                                    foreach(ContentControl cc in lst)
                                    {
                                        SmartTag tag = cc.GetSmartTag();
                                        var ccv = (new ContentControlRepository()).PopulateChildrenDefaults(tag, iID);
                                        if(!bConfirm && !cc.ShowingPlaceholderText && ccv != null)
                                            if(cc.Range != null && cc.Range.Text != ccv.Value)
                                                bConfirm = true;
                                        dic.Add(cc, ccv);
                                    }

                                    string msg = null;
                                    if(bConfirm)
                                        msg = string.Format((new SettingRepository()).GetSetting("MessageBox_ContentControlReplace_Title"), ctrlActive.Title);

                                    // Cancel leaves every control as it was. A null default, or a
                                    // control that is not plain text or rich text, is skipped by
                                    // Populate.
                                    if(!bConfirm || MessageBox.Show(msg, "Hello world", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                    {
                                        foreach(var pair in dic)
                                            pair.Key.Populate(pair.Value);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            Globals.ThisAddIn.Application.UndoRecord.EndCustomRecord();
                        }
                    }
                }
        }

        /// <summary>
        /// In each tracked document, only the first style whose local name is "Placeholder Text" is
        /// changed: Hidden 0 shows it and 1 hides it.
        /// </summary>
        internal void ShowPlaceholders(bool bShow = true)
        {
            foreach(Document doc in this)
                foreach(Style style in doc.Styles)
                    if(string.Compare(style.NameLocal, "Placeholder Text") == 0)
                    {
                        style.Font.Hidden = bShow ? 0 : 1;
                        break;
                    }
        }

        /// <summary>
        /// When hiding, only drop-down lists whose text equals textKey, ignoring case, are hidden.
        /// When unhiding, every drop-down list is shown, whatever its text.
        /// </summary>
        internal void HideContentControlDropDownListEntries(string textKey, bool hide)
        {
            foreach(Document doc in this)
                foreach(ContentControl contentControl in doc.ContentControls)
                {
                    if(hide)
                    {
                        if(contentControl.Type == WdContentControlType.wdContentControlDropdownList && !string.IsNullOrEmpty(contentControl.Range.Text) && string.Compare(contentControl.Range.Text.ToLower(), textKey.ToLower()) == 0)
                        {
                            contentControl.Range.Font.Hidden = 1;
                        }
                    }
                    else
                    {
                        if(contentControl.Type == WdContentControlType.wdContentControlDropdownList)
                            contentControl.Range.Font.Hidden = 0;

                    }
                }
        }

        internal bool ContainsDoc(Document doc)
        {
            return Contains(doc);
        }

        /// <summary>
        /// Works on one document, or on all tracked ones when doc is null, and skips untracked
        /// documents. A document is protected again only when its current protection differs from
        /// the saved type. Each failure is traced on its own, so one failure does not stop the
        /// others.
        /// </summary>
        public void ResetProtection(Document doc = null)
        {
            try
            {
                List<Document> lst;
                if(doc != null)
                {
                    lst = new List<Document>();
                    lst.Add(doc);
                }
                else
                    lst = this;

                foreach(Document item in lst)
                    if(item != null && dicProtection.ContainsKey(item))
                    {
                        WdProtectionType prot = dicProtection[item];
                        if(item.ProtectionType != prot)
                            try
                            {
                                item.Protect(prot, true);
                            }
                            catch(Exception ex)
                            {
                                System.Diagnostics.Trace.TraceError(ex.ToString());
                            }
                    }
            }
            catch(Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        #endregion
    }
}
