/*
 * Fetches drop-down values for a content control from the gateway as JSON, blocking on each call,
 * and reshapes them through an XML document into ContentControlValue objects. With a table filter,
 * filtered and unfiltered results are merged. Either way, duplicates by ID and Value are dropped
 * and the list is sorted by Value. The child variant follows the same path but passes a parent ID
 * to the gateway. The remaining methods return fixed values and do not read their arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using ZALBEFEN.Addins.WindowsWordAddin.Components;
using Newtonsoft.Json;

namespace ZALBEFEN.Addins.WindowsWordAddin.Repositories
{
    public class ContentControlData
    {
        // Gets distinct items for a content control.  Used for making a drop-down list
        public List<ContentControlValue> PopulateList(
            int scopeValue,
            string scopeType,
            string tableName,
            string controlName,
            string tableFilter)
        {
            
            string jsonTypeResult = GatewayFunctions.GetMinidatabaseValuesAsJson(scopeValue, scopeType, tableName, controlName, tableFilter, null).Result;
       
            // Wrapping the JSON as an "Item" property under a "root" element gives the converter a
            // single root, so a returned array such as [{"ID":"3","Value":"B"}] becomes one <Item>
            // child per entry.
            XDocument jsonResult = JsonConvert.DeserializeXNode("{" 
                + "\"Item\":" + jsonTypeResult
                + "}", "root");

            List<ContentControlValue> results = new List<ContentControlValue>();

            
            // Each Item must carry ID and Value children. A missing one makes Element return null
            // and the .Value access throws, and a non-numeric ID makes Convert.ToInt32 throw.
            jsonResult.Root.Elements("Item").ToList().ForEach(xe =>
            {
                results.Add(new ContentControlValue()
                {
                    DataSetID = Convert.ToInt32(xe.Element("ID").Value),
                    Value = xe.Element("Value").Value,
                });
            });
            

            // With a filter set, the unfiltered values (empty filter) are appended too; an entry
            // present in both sets is kept once below.
            if (!string.IsNullOrEmpty(tableFilter))
            {
                // Same query with an empty filter and no parent ID, so PopulateList returns the
                // union of both result sets.
                jsonTypeResult = GatewayFunctions.GetMinidatabaseValuesAsJson(scopeValue, scopeType, tableName, controlName, "", null).Result;
                XDocument jsonResultWithTypes = JsonConvert.DeserializeXNode("{"
                    + "\"Item\":" + jsonTypeResult
                    + "}", "root");

                jsonResultWithTypes.Root.Elements("Item").ToList().ForEach(xe =>
                {
                    results.Add(new ContentControlValue()
                    {
                        DataSetID = Convert.ToInt32(xe.Element("ID").Value),
                        Value = xe.Element("Value").Value,
                    });
                });
            }

      
            // Grouping on the anonymous ID/Value pair compares by value, so only exact pairs
            // collapse: filtered (3,"B") plus unfiltered (3,"B"),(1,"A") yields (1,"A"),(3,"B")
            // after sorting by Value. The same ID with two different values is kept twice.
            return results
                .GroupBy(x => new { x.DataSetID, x.Value }).Select(x => x.First())
                .OrderBy(x => x.Value)
                .ToList();
        }

        // Gets distinct items from a given parent item for a given control name.  Used for filtering drop-down lists.
        public List<ContentControlValue> PopulateChildrenDefaults(
            int scopeValue,
            string scopeType,
            string tableName,
            string controlName,
            string tableFilter,
            int parentID)
        {
            List<ContentControlValue> results = new List<ContentControlValue>();

            // Unlike PopulateList, the parent ID is passed to the gateway so only that parent's
            // children come back.
            string jsonTypeResult = GatewayFunctions.GetMinidatabaseValuesAsJson(scopeValue, scopeType, tableName, controlName, tableFilter, parentID).Result;
            XDocument jsonResult = JsonConvert.DeserializeXNode("{"
                + "\"Item\":" + jsonTypeResult
                + "}", "root");

            jsonResult.Root.Elements("Item").ToList().ForEach(xe =>
            {
                results.Add(new ContentControlValue()
                {
                    DataSetID = Convert.ToInt32(xe.Element("ID").Value),
                    Value = xe.Element("Value").Value,
                });
            });

            if (!string.IsNullOrEmpty(tableFilter))
            {
                // The unfiltered pass keeps the parent ID, so both passes stay limited to the same
                // parent.
                jsonTypeResult = GatewayFunctions.GetMinidatabaseValuesAsJson(scopeValue, scopeType, tableName, controlName, "", parentID).Result;
                XDocument jsonResultWithTypes = JsonConvert.DeserializeXNode("{"
                    + "\"Item\":" + jsonTypeResult
                    + "}", "root");

                jsonResultWithTypes.Root.Elements("Item").ToList().ForEach(xe =>
                {
                    results.Add(new ContentControlValue()
                    {
                        DataSetID = Convert.ToInt32(xe.Element("ID").Value),
                        Value = xe.Element("Value").Value,
                    });
                });
            }


            return results
                .GroupBy(x => new { x.DataSetID, x.Value }).Select(x => x.First())
                .OrderBy(x => x.Value)
                .ToList();
        }

        /// <summary>
        /// Always returns false with both outputs empty, whatever the table and control names.
        /// </summary>
        public bool GetTitleAndPlaceholder(string tableName, string controlName, out string title, out string placeHolder)
        {
            title = string.Empty;
            placeHolder = string.Empty;
            return false;
        }

        public Dictionary<int, string> PopulateAllScopes()
        {
            return new Dictionary<int, string>();
        }

        public Dictionary<int, string> PopulateAllTables()
        {
            return new Dictionary<int, string>();
        }

        public Dictionary<int, string> PopulateAllContentsForTable(int idTable)
        {
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// Returns 1 for any arguments.
        /// </summary>
        public int GetDataSetID(
            int scopeValue,
            string scopeType,
            string tableName,
            string controlName,
            string tableFilter)
        {
            return 1;
        }

        public Dictionary<SmartTag, string> GetContentControlByDataSetValueID(int idDataSetValue)
        {
            return new Dictionary<SmartTag, string>();
        }
    }
}
