/*
 * Turns a SmartTag into the scope value, scope, table, content and filter arguments that
 * ContentControlData expects, resolving the scope name to a number first.
 */
using ZALBEFEN.Addins.WindowsWordAddin.Components;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALBEFEN.Addins.WindowsWordAddin.Repositories
{
    public class ContentControlRepository
    {
        // Gets distinct items for a content control.  Used for making a drop-down list
        public List<ContentControlValue> PopulateList(SmartTag tag)
        {
            return new ContentControlData()
                .PopulateList(GetScopeValue(tag.Scope),
                tag.Scope, tag.Table, tag.Content, tag.TableFilter);
        }

        // Gets distinct items from a given parent item for a given control name.  Used for filtering drop-down lists.
        public ContentControlValue PopulateChildrenDefaults(SmartTag tag, int parentID)
        {
            List<ContentControlValue> controlValues = new ContentControlData()
                .PopulateChildrenDefaults(GetScopeValue(tag.Scope),
                tag.Scope, tag.Table, tag.Content, tag.TableFilter, parentID);

            // Results arrive sorted by Value, so this returns the child with the alphabetically
            // first Value, or null when there are none.
            if (controlValues != null && controlValues.Count >= 1)
            {
                return controlValues[0];
            }

            return null;
        }

        /// <summary>
        /// Maps "COMPANY" to the current user's registration number and "SYSTEM" to 1, matching
        /// case-sensitively. Any other scope, or a registration number that converts to 0, throws.
        /// </summary>
        private int GetScopeValue(string scope)
        {
            int scopeValue = 0;
            if (scope == "COMPANY")
            {
                scopeValue = Convert.ToInt32(Globals.ThisAddIn.CurrentUserState.Identity.RegistrationNumber); 
            }
            if (scope == "SYSTEM")
            {
                scopeValue = 1;
            }

            if (scopeValue == 0)
            {
                throw new Exception("Invalid scope: " + scope);
            }

            return scopeValue;
        }
    }
}
