/*
 * Data shapes for a print request. The initialize response lists print types, each with options
 * and their choices, plus the bookmarks offered for clause reduction. The request then carries the
 * chosen print type, the storage item id, and runtime settings made of option and choice code
 * pairs and reduced clause names. ToString overrides return display text, which list controls such
 * as a combo box show by default.
 */
using System.Collections.Generic;

namespace ZALBEFEN.Addins.WindowsWordAddin.Models
{
    public class ClientDocument
    {
        public byte[] Data { get; set; }
        public string FileName { get; set; }
    }

    public class ClientPrintRequestInitializeResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public string StorageItemIdentifier { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is never null unless a caller sets it to null; the same
        /// holds for the other initialized lists here.
        /// </summary>
        public List<ClientPrintRequestInitializePrintType> PrintTypes { get; set; } = new List<ClientPrintRequestInitializePrintType>();
        public ClientPrintRequestInitializeClauseReduction ClauseReductionOptions { get; set; } = new ClientPrintRequestInitializeClauseReduction();
    }

    public class ClientPrintRequestInitializeClauseReduction
    {
        public List<ClauseReductionBookmark> BookmarkList { get; set; } = new List<ClauseReductionBookmark>();
    }

    public class ClauseReductionBookmark
    {
        public string BookmarkName { get; set; }

        public override string ToString()
        {
            // Returns null when BookmarkName is unset.
            return BookmarkName;
        }
    }

    /// <summary>
    /// PrintType 20 asks for an external reference.
    /// </summary>
    public class ClientPrintRequestInitializePrintType
    {
        public int PrintType { get; set; }
        public string Name { get; set; }
        public List<ClientPrintRequestInitializePrintOption> PrintOptions { get; set; } = new List<ClientPrintRequestInitializePrintOption>();
        public decimal Cost { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ClientPrintRequestInitializePrintOption
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public List<ClientPrintRequestInitializePrintOptionChoice> ChoiceList { get; set; } = new List<ClientPrintRequestInitializePrintOptionChoice>();
    }

    public class ClientPrintRequestInitializePrintOptionChoice
    {
        public string Code { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, so an unset flag stays distinct from false.
        /// </summary>
        public bool? IsDefault { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public class ClientPrintRequest
    {
        public string Author { get; set; }
        public string Creator { get; set; }
        public string DocumentTitle { get; set; }
        public string ExternalReference { get; set; }
        public string Keywords { get; set; }
        public int PrintType { get; set; }
        public string PdfSubject { get; set; }
        public string Recipients { get; set; }
        public string StorageItemId { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned, and its two lists likewise start
        /// null, unlike the lists in the initialize types.
        /// </summary>
        public ClientPrintRequestRuntimeSettings RuntimeSettings { get; set; }
        public byte[] AdditionalPdfFileContent { get; set; }
        public string AdditionalPdfFileName { get; set; }
    }

    public class ClientPrintRequestRuntimeSettings
    {
        public List<string> ReductedClauses { get; set; }
        public List<ClientPrintRequestRuntimeSettingOption> Options { get; set; }
    }

    public class ClientPrintRequestRuntimeSettingOption
    {
        /// <summary>
        /// Pairs an option's Code with the Code of one of its choices.
        /// </summary>
        public string OptionCode { get; set; }
        public string ChoiceCode { get; set; }
    }
}
