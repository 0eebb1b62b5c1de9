/*
 * Extension methods for Word content controls: they read the selected list entry, parse the
 * control's Tag into a SmartTag, find related controls, and write, clear or lock control text.
 * Reset and SetValueAndMakeReadOnly turn off the Temporary flag while they write and restore it
 * afterwards. They also switch a drop-down list to a combo box for the moment the text is set,
 * then switch it back. Controls are matched by ID, not by object reference, in IsSameAs and
 * GetDocument. Populate has two overloads: one sets the text of text controls, the other rebuilds
 * list entries.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    /// <summary>
    /// Word ContentControl entension methods
    /// </summary>
    static class ContentControlExtensions
    {
        /// <summary>
        /// Filters GetRelatedControls by the related control's TrackChanges flag. All ignores the
        /// flag, Revision keeps only tracked controls, and NonRevsion keeps only untracked ones.
        /// </summary>
        internal enum EDependentType
        {
            All,
            Revision,
            NonRevsion
        }

        /// <summary>
        /// Compares the control's range text with each list entry's Text and returns the first
        /// entry that matches. Returns null when the control has no entry collection or no entry
        /// matches.
        /// </summary>
        internal static ContentControlListEntry GetSelectedEntry(this ContentControl ctrl)
        {
            if(ctrl.DropdownListEntries != null)
            {
                var value = ctrl.Range.Text;
                foreach(ContentControlListEntry entry in ctrl.DropdownListEntries)
                    if(entry.Text == value)
                        return entry;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the Tag is empty, is whitespace or does not match the SmartTag format,
        /// so callers must treat null as an untagged control.
        /// </summary>
        internal static SmartTag GetSmartTag(this ContentControl ctrl)
        {
            return SmartTag.Parse(ctrl.Tag);
        }

        /// <summary>
        /// Scans every control of every document in DocsContentControls, so the cost grows with the
        /// number of controls. Returns the first document that holds a control with the same ID, or
        /// null if no listed document has one.
        /// </summary>
        internal static Document GetDocument(this ContentControl ctrl)
        {
            foreach(Document doc in Globals.ThisAddIn.DocsContentControls)
                foreach(ContentControl cc in doc.ContentControls)
                    if(cc.IsSameAs(ctrl))
                        return doc;
            return null;
        }

        /// <summary>
        /// Returns an empty list when the control has no parsable tag or its tag carries the IV
        /// named parameter. Otherwise it searches the active document, which need not be the
        /// control's own document. A null types array accepts every control type. Two controls are
        /// related when their tags share Table and TableFilter.
        /// </summary>
        internal static List<ContentControl> GetRelatedControls(this ContentControl ctrl, WdContentControlType[] types, EDependentType dt = EDependentType.All)
        {
            List<ContentControl> dependent = new List<ContentControl>();

            var ccTag = GetSmartTag(ctrl);
            if(ccTag != null && !ccTag.NamedParameters.ContainsKey(ccTag.InitialValue))
            {
                foreach(ContentControl cc in Globals.ThisAddIn.Application.ActiveDocument.ContentControls)
                    if(types == null || types.Contains(cc.Type))
                        if(cc.ID != ctrl.ID)
                        {
                            // Untagged controls give null here; IsRelated returns false for null,
                            // so they are skipped before TrackChanges is read.
                            SmartTag ccOther = GetSmartTag(cc);
                            if(ccTag.IsRelated(ccOther))
                                if(dt == EDependentType.All || (dt == EDependentType.NonRevsion && !ccOther.TrackChanges) || (dt == EDependentType.Revision && ccOther.TrackChanges))
                                    dependent.Add(cc);
                        }
            }

            return dependent;
        }

        /// <summary>
        /// Writes the value only into plain-text and rich-text controls. A null value, or any other
        /// control type, leaves the control unchanged.
        /// </summary>
        internal static void Populate(this ContentControl content, ContentControlValue ccv)
        {
            if(ccv != null)
                if(content.Type == WdContentControlType.wdContentControlText || content.Type == WdContentControlType.wdContentControlRichText)
                    content.Range.Text = ccv.Value;
        }

        /// <summary>
        /// A locked control is only traced and is not changed. Temporary is cleared first because
        /// Word removes a temporary control when its contents are edited, and it is set back
        /// afterwards.
        /// </summary>
        internal static void Reset(this ContentControl content)
        {
            if(content.LockContents)
                System.Diagnostics.Trace.TraceInformation("Reset - Control Content is locked");
            else
            {
                bool bTemp = content.Temporary;
                if(bTemp) content.Temporary = false;

                if(content.Type == WdContentControlType.wdContentControlDropdownList)
                {
                    // The text is cleared while the control is a combo box, which accepts free
                    // text, and then the drop-down type is restored.
                    content.Type = WdContentControlType.wdContentControlComboBox;
                    content.Range.Text = string.Empty;
                    content.Type = WdContentControlType.wdContentControlDropdownList;
                }
                else
                    content.Range.Text = string.Empty;

                if(bTemp) content.Temporary = true;
            }
        }

        /// <summary>
        /// Replaces the entries of a drop-down list or combo box. Combo boxes are sorted by value;
        /// drop-down lists are sorted by SortIndex and then by value. The caller's list is left
        /// as it is.
        /// </summary>
        internal static void Populate(this ContentControl content, List<ContentControlValue> lst)
        {
            // Other control types are ignored. Existing entries are cleared first, so calling this
            // again replaces the entries instead of adding to them.
            if(content.Type == WdContentControlType.wdContentControlDropdownList || content.Type == WdContentControlType.wdContentControlComboBox)
            {
                content.DropdownListEntries.Clear();
                if(content.Type == WdContentControlType.wdContentControlComboBox)
                    lst = lst.OrderBy(x => x.Value).ToList();
                else
                    lst = lst.OrderBy(x => x.SortIndex).ThenBy(x => x.Value).ToList();

                var tag = GetSmartTag(content);
                // A blank " " entry is put first unless the tag has the IV parameter; a control
                // with no tag gets the blank entry too. It is inserted after sorting, so it stays
                // at the top.
                if(tag == null || !tag.NamedParameters.ContainsKey(tag.InitialValue))
                    lst.Insert(0, new ContentControlValue() { Value = " " });
                foreach(var item in lst)
                    if(item != null)
                        content.DropdownListEntries.Add(item.Value, item.DataSetID == 0 ? null : item.DataSetID.ToString(), 0);
            }
        }

        /// <summary>
        /// Combo boxes only. The 1-based index stops at the first entry whose Text sorts after the
        /// new text, so an ascending list stays ascending. Example: with entries " ", "Apple" and
        /// "Cherry", the text "Banana" stops at "Cherry" and is inserted at index 3. If no entry
        /// sorts after the text, the index is Count+1. A null text compares below every entry, goes
        /// in at index 1 and is stored as an empty string.
        /// </summary>
        internal static void InsertValue(this ContentControl content, string text, int id)
        {
            if (content.Type == WdContentControlType.wdContentControlComboBox)
            {
                int iInd = 1;
                foreach (ContentControlListEntry entry in content.DropdownListEntries)
                {
                    if (entry.Text.CompareTo(text) == 1)
                        break;
                    iInd++; 
                }

                content.DropdownListEntries.Add(text == null ? string.Empty : text, id.ToString(), iInd);
            }
        }

        /// <summary>
        /// Handles text, combo box and drop-down list controls: a null text becomes empty, and the
        /// control is then locked. Other types are neither written nor locked. Once locked, a later
        /// call to this method or to Reset only traces.
        /// </summary>
        internal static void SetValueAndMakeReadOnly(this ContentControl content, string text)
        {
            if(content.LockContents)
                System.Diagnostics.Trace.TraceInformation("SetValueAndMakeReadOnly - Control Content is locked");
            else
            {
                bool bTemp = content.Temporary;
                if(bTemp) content.Temporary = false;

                if(content.Type == WdContentControlType.wdContentControlText)
                {
                    content.Range.Text = text == null ? string.Empty : text;
                    content.LockContents = true;
                }
                else if(content.Type == WdContentControlType.wdContentControlComboBox)
                {
                    content.Range.Text = text == null ? string.Empty : text;
                    content.LockContents = true;
                }
                else if(content.Type == WdContentControlType.wdContentControlDropdownList)
                {
                    // This uses the same combo-box switch as Reset, because the text may be any
                    // value and not only one of the list entries.
                    content.Type = WdContentControlType.wdContentControlComboBox;
                    content.Range.Text = text == null ? string.Empty : text;
                    content.Type = WdContentControlType.wdContentControlDropdownList;
                    content.LockContents = true;
                }

                if(bTemp) content.Temporary = true;
            }    
        }

        /// <summary>
        /// Returns false if either control is null. Exceptions thrown while reading an ID, such as
        /// one from a deleted control, are swallowed and give false.
        /// </summary>
        internal static bool IsSameAs(this ContentControl content, ContentControl contentTheSame)
        {
            try
            {
                return content != null && contentTheSame != null && content.ID == contentTheSame.ID;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Returns false for a null control, a failed IsValidObject check, a blank ID, or any
        /// exception thrown by these checks.
        /// </summary>
        internal static bool IsValid(this ContentControl content)
        {
            try
            {
                return content != null && Globals.ThisAddIn.IsValidObject(content) && !string.IsNullOrWhiteSpace(content.ID);
            }
            catch { }

            return false;
        }
    }
}
