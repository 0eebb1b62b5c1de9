/*
 * Parses and builds the structured Tag string of content controls. The tag has the form
 * Mandatory#Table(Content)#Scope, may add a track-changes flag and a table filter, and may end
 * with "||"-separated KEY#value named parameters. Parse returns null for any tag that does not
 * match, and callers read null as an untagged control. CreateTag builds a string and returns it
 * only if Parse accepts it, and otherwise returns an empty string. IsRelated and IsPartiallyEqual
 * each compare a different subset of the fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    public class SmartTag
    {
        #region Properties

        public MandatoryType Mandatory { get; private set; }

        public string Table { get; private set; }

        public string Content { get;  private set; }

        public string Scope { get; private set; }

        public bool TrackChanges { get; private set; }

        public string TableFilter { get; private set; }

        public Dictionary<string, string> NamedParameters { get; private set; }

        #endregion

        #region Private Constructor

        /// <summary>
        /// "True", "YES" or "1", in any case, turn track changes on; anything else, including an
        /// empty value, turns it off.
        /// </summary>
        private SmartTag(string mandatory, string table, string content, string scope, string track, string tableFilter, Dictionary<string, string> customTags)
        {
            Mandatory = MandatoryTypeConverter.FromString(mandatory);
            Table = table;
            Content = content;
            Scope = scope;
            TrackChanges = string.Compare(bool.TrueString, track, true) == 0 || string.Compare(FORMAT_YES, track, true) == 0 || string.Compare("1", track, true) == 0;
            TableFilter = tableFilter;
            NamedParameters = customTags;
        }

        #endregion

        #region Static Methods

        public static SmartTag Parse(string tag)
        {
            if(!string.IsNullOrWhiteSpace(tag))
            {
                tag = tag.Trim();

                //Custom Tags
                var dic = new Dictionary<string, string>();
                // The first "||" piece is the main tag, and the pieces after it are named
                // parameters.
                var arrCustomTags = tag.Split(new string[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach(var customTag in arrCustomTags)
                    if(customTag == arrCustomTags[0])
                        tag = customTag;
                    else
                    {
                        // A piece counts only when it splits into exactly two non-empty parts.
                        // Keys are upper-cased, and the first key wins. For example,
                        // "YES#Cities(Name)#Doc||iv#1" gives the main tag "YES#Cities(Name)#Doc"
                        // and the parameters {IV: "1"}.
                        var arrNamedParameter = customTag.Split(new string[] { FORMAT_HASH }, System.StringSplitOptions.RemoveEmptyEntries);
                        if(arrNamedParameter.Count() == 2)
                        {
                            var key = arrNamedParameter[0].ToUpper();
                            var value = arrNamedParameter[1];
                            if(!dic.Keys.Contains(key))
                                dic.Add(key, value);
                        }
                    }

                var regex = new Regex(FORMAT_REGEX);
                var matches = regex.Matches(tag);
                if(matches != null && matches.Count == 1)
                {
                    var match = matches[0];
                    if(match != null && match.Success)
                    {
                        var groups = match.Groups;
                        var gMandatory = groups["Mandatory"];
                        var gTable = groups["Table"];
                        var gContent = groups["Content"];
                        var gScope = groups["Scope"];
                        var gTrack = groups["TrackChanges"];
                        var gTableFilter = groups["TableFilter"];

                        // An optional group that did not match gives an empty Value, so
                        // TrackChanges or TableFilter can be empty here.
                        return new SmartTag(gMandatory.Value, gTable.Value, gContent.Value, gScope.Value, gTrack.Value, gTableFilter.Value, dic);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns empty when the built string does not parse back, for example when the table name
        /// contains a space or the content is empty. Any exception also gives empty.
        /// </summary>
        public static string CreateTag(MandatoryType mandatory, string table, string content, string scope, bool track, string tableFilter)
        {
            try
            {
                var tag = CreateString(mandatory, table, content, scope, track, tableFilter);
                var parse = Parse(tag);
                return parse == null ? string.Empty : tag;
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Always builds a tag with mandatory No and track changes off.
        /// </summary>
        public static string CreatePartialTag(string table, string tableFilter, string content, string scope)
        {
            return CreateTag(MandatoryType.No, table, content, scope, false, tableFilter);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Related means the same Table and TableFilter; Content, Scope, Mandatory and TrackChanges
        /// are ignored. Two empty filters count as equal.
        /// </summary>
        public bool IsRelated(SmartTag tag)
        {
            return tag != null && Table == tag.Table && TableFilter == tag.TableFilter;
        }

        /// <summary>
        /// Compares Table, Content and Scope only; mandatory, track changes and the table filter
        /// are ignored.
        /// </summary>
        public bool IsPartiallyEqual(SmartTag tag)
        {
            return tag != null && Table == tag.Table && Content == tag.Content && Scope == tag.Scope;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Named parameters are not written, so they are lost when a tag is turned back into a
        /// string.
        /// </summary>
        public override string ToString()
        {
            return CreateString(Mandatory, Table, Content, Scope, TrackChanges, TableFilter);
        }

        #endregion

        #region Private Helpers

        private static string CreateString(MandatoryType mandatory, string table, string content, string scope, bool track, string tableFilter)
        {
            // TrackChanges is written as "#YES", or as "#NO" before a table filter, and is left out
            // otherwise; the filter gets a hash of its own.
            var hasFilter = !string.IsNullOrEmpty(tableFilter);
            return string.Format(FORMAT_TOSTRING, MandatoryTypeConverter.ToString(mandatory), table, content, scope, track ? FORMAT_HASH + FORMAT_YES : hasFilter ? FORMAT_HASH + FORMAT_NO : string.Empty, hasFilter ? FORMAT_HASH + tableFilter : string.Empty);
        }

        #endregion

        #region Format Constants

        /// <summary>
        /// Key of the named parameter that suppresses both the blank list entry in Populate and the
        /// related-control search. Keys are upper-cased when parsed, so a tag written with "iv"
        /// also matches.
        /// </summary>
        public string InitialValue = "IV".ToUpper();

        /// <summary>
        /// "YES#Cities(Name)#Doc#NO#Region" gives TrackChanges "NO" and TableFilter "Region".
        /// Without "#NO", "Doc#Region" would put "Region" in TrackChanges, which is why
        /// CreateString writes NO before a filter. The pattern is anchored only at the start, so
        /// text after a match is ignored.
        /// </summary>
        const string FORMAT_REGEX = @"^(?<Mandatory>[\w]+)#(?<Table>[\w]+)[(](?<Content>[\w]+)[)]#(?<Scope>[\w]+)[#]?(?<TrackChanges>[\w]+)?[#]?(?<TableFilter>[\w]+)?";
        const string FORMAT_TOSTRING = "{0}#{1}({2})#{3}{4}{5}";
        const string FORMAT_YES = "YES";
        const string FORMAT_NO = "NO";
        const string FORMAT_CON = "CON";
        const string FORMAT_HASH = "#";

        #endregion

        #region MandatoryType Enum

        public enum MandatoryType
        {
            Yes,
            No,
            Conditional
        }

        #endregion

        #region MandatoryTypeConverter

        public static class MandatoryTypeConverter
        {
            internal static string ToString(MandatoryType e)
            {
                if(e == MandatoryType.Yes) return SmartTag.FORMAT_YES;
                if(e == MandatoryType.Conditional) return SmartTag.FORMAT_CON;
                return SmartTag.FORMAT_NO;
            }

            /// <summary>
            /// "True", "YES" or "1" give Yes, and "False", "NO" or "0" give No, in any case.
            /// Anything else, including "CON" or an empty string, gives Conditional, so ToString's
            /// output parses back to the same value.
            /// </summary>
            internal static MandatoryType FromString(string mandatory)
            {
                if(string.Compare(bool.TrueString, mandatory, true) == 0 || string.Compare(SmartTag.FORMAT_YES, mandatory, true) == 0 || string.Compare("1", mandatory, true) == 0)
                    return MandatoryType.Yes;
                if(string.Compare(bool.FalseString, mandatory, true) == 0 || string.Compare(SmartTag.FORMAT_NO, mandatory, true) == 0 || string.Compare("0", mandatory, true) == 0)
                    return MandatoryType.No;
                return MandatoryType.Conditional;
            }
        }

        #endregion
    }
}
