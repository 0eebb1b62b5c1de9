// Stands in for the contract service's data store: the state the contract service stand-in keeps in memory, seeded
// from service-data.json beside the program. Property names in the seed file are the names below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContractService
{
    internal class ServiceData
    {
        public JObject ApplicationState { get; set; }
        public List<Company> Companies { get; set; } = new List<Company>();
        public List<User> Users { get; set; } = new List<User>();
        public List<SecurityGroup> SecurityGroups { get; set; } = new List<SecurityGroup>();
        public List<Consent> ConsentItems { get; set; } = new List<Consent>();
        public Dictionary<string, string> HelpTexts { get; set; } = new Dictionary<string, string>();
        public List<TemplateType> TemplateTypes { get; set; } = new List<TemplateType>();
        public List<Template> Templates { get; set; } = new List<Template>();
        public List<PrintType> PrintTypes { get; set; } = new List<PrintType>();
        public List<MiniRow> Minidatabase { get; set; } = new List<MiniRow>();
        public List<Folder> Folders { get; set; } = new List<Folder>();
        public List<Contract> Contracts { get; set; } = new List<Contract>();
        public List<StoredFile> Files { get; set; } = new List<StoredFile>();
        public List<PrintDocument> PrintDocuments { get; set; } = new List<PrintDocument>();
        public List<JObject> PrintRequests { get; set; } = new List<JObject>();
        public List<JObject> DownloadEvents { get; set; } = new List<JObject>();

        public static ServiceData Load(string path)
        {
            var data = JsonConvert.DeserializeObject<ServiceData>(File.ReadAllText(path));

            // Seeded versions of contracts carry no content in the seed file; they get the contract built from its template.
            foreach (var file in data.Files)
            {
                foreach (var version in file.Versions.Where(v => v.Content == null))
                {
                    var contract = data.Contracts.Single(c => c.Identifier == file.DocumentKey);
                    version.Content = Documents.BuildContract(data.Templates.Single(t => t.Id == contract.TemplateId), contract.Identifier, contract.Values, data.Minidatabase);
                }
            }

            return data;
        }

        public long NextFileId() => Files.Select(f => f.Id).DefaultIfEmpty().Max() + 1;

        public long NextVersionId() => Files.SelectMany(f => f.Versions).Select(v => v.Id).DefaultIfEmpty().Max() + 1;

        public long NextFolderId() => Folders.Select(f => f.Id).DefaultIfEmpty().Max() + 1;

        public User FindUser(string principalName) => Users.FirstOrDefault(u => string.Equals(u.PrincipalName, principalName, StringComparison.OrdinalIgnoreCase));

        public Company CompanyOf(User user) => Companies.Single(c => c.Id == user.CompanyId);

        public Contract FindContract(string identifier) => string.IsNullOrEmpty(identifier) ? null : Contracts.FirstOrDefault(c => string.Equals(c.Identifier, identifier, StringComparison.OrdinalIgnoreCase));

        public bool IsMember(User user, long groupId) => SecurityGroups.Any(g => g.Id == groupId && g.Members.Contains(user.PrincipalName, StringComparer.OrdinalIgnoreCase));

        public bool IsGuest(User user, long groupId) => SecurityGroups.Any(g => g.Id == groupId && g.Guests.Contains(user.PrincipalName, StringComparer.OrdinalIgnoreCase));

        // Storage folders a user sees: none without storage; all of the company's for its administrators; otherwise the
        // public ones and those whose permissions name the user, the user's company or a group the user belongs to.
        public IEnumerable<Folder> VisibleFolders(User user)
        {
            if (user.CustomerStorageMBLimit <= 0)
            {
                return Enumerable.Empty<Folder>();
            }

            return Folders.Where(f => f.CompanyId == user.CompanyId
                && (user.IsCompanyAdministrator || f.IsPublic || f.Permissions.Any(p => p.UserId == user.Id || p.CompanyProfileId == user.CompanyId
                    || (p.ContractSecurityGroupId.HasValue && (IsMember(user, p.ContractSecurityGroupId.Value) || IsGuest(user, p.ContractSecurityGroupId.Value))))));
        }
    }

    internal class Company
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string RegistrationNumber { get; set; }
    }

    internal class User
    {
        public long Id { get; set; }
        public string PrincipalName { get; set; }
        public long CompanyId { get; set; }
        public int CustomerStorageMBLimit { get; set; }
        public string DefaultPrintRecipientMail { get; set; }
        public string BusinessEmail { get; set; }
        public bool IsCompanyAdministrator { get; set; }
    }

    internal class SecurityGroup
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long CompanyId { get; set; }
        public List<string> Members { get; set; } = new List<string>();
        public List<string> Guests { get; set; } = new List<string>();
    }

    internal class Consent
    {
        public string ConsentName { get; set; }
        public string ConsentLink { get; set; }
        public int Priority { get; set; }
        public List<string> PendingFor { get; set; } = new List<string>();
    }

    internal class TemplateType
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    internal class Template
    {
        public long Id { get; set; }
        public long TypeId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public bool AllowPrintFinal { get; set; }
        public bool AllowPrintWorkingCopy { get; set; }
        public bool AllowReverseChanges { get; set; }
        public bool AllowAuthorChange { get; set; }
        public bool AllowCompare { get; set; }
        public bool AllowRiderClauseInsertion { get; set; }
        public List<Field> Fields { get; set; } = new List<Field>();
        public List<Clause> Clauses { get; set; } = new List<Clause>();
        public List<Replacement> Replacements { get; set; } = new List<Replacement>();
        public List<ControlGroup> ContentControlGroups { get; set; } = new List<ControlGroup>();
        public List<Link> Links { get; set; } = new List<Link>();
        public List<Link> TrainingLinks { get; set; } = new List<Link>();
    }

    // A content control of a template: Name is its placeholder (the name the add-in reads as PlaceholderText.Name),
    // Tag the minidatabase lookup tag, Items a fixed drop-down list; a Trigger's value change asks for a replacement.
    internal class Field
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Tag { get; set; }
        public bool DropDown { get; set; }
        public string Placeholder { get; set; }
        public List<string> Items { get; set; } = new List<string>();
        public string Default { get; set; }
        public bool Trigger { get; set; }
    }

    internal class Clause
    {
        public string Bookmark { get; set; }
        public string Heading { get; set; }
        public string Text { get; set; }
    }

    internal class Replacement
    {
        public string Trigger { get; set; }
        public string Value { get; set; }
        public string Bookmark { get; set; }
        public string Text { get; set; }
    }

    internal class ControlGroup
    {
        public long Id { get; set; }
        public string First { get; set; }
        public string Second { get; set; }
    }

    internal class Link
    {
        public string Bookmark { get; set; }
        public string LinkTitle { get; set; }
        public string LinkDescription { get; set; }
        public string LinkTarget { get; set; }
    }

    internal class PrintType
    {
        public int Type { get; set; }
        public string Name { get; set; }
        public decimal Cost { get; set; }
        public string AllowedBy { get; set; }
        public List<PrintOption> Options { get; set; } = new List<PrintOption>();
    }

    internal class PrintOption
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public List<PrintChoice> ChoiceList { get; set; } = new List<PrintChoice>();
    }

    internal class PrintChoice
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool? IsDefault { get; set; }
    }

    // One data set of a minidatabase table: Values holds its content by content name (e.g. Name, Flag).
    internal class MiniRow
    {
        public int Id { get; set; }
        public string Table { get; set; }
        public string Scope { get; set; }
        public int ScopeValue { get; set; }
        public string Filter { get; set; } = "";
        public int? ParentId { get; set; }
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
    }

    internal class Folder
    {
        public long Id { get; set; }
        public long CompanyId { get; set; }
        public string Name { get; set; }
        public long? ParentFolderId { get; set; }
        public bool IsPublic { get; set; }
        public bool IsSystem { get; set; }
        public List<Permission> Permissions { get; set; } = new List<Permission>();
    }

    internal class Permission
    {
        public long? ContractSecurityGroupId { get; set; }
        public long? CompanyProfileId { get; set; }
        public long? UserId { get; set; }
    }

    internal class Contract
    {
        public string Identifier { get; set; }
        public long TemplateId { get; set; }
        public long SecurityGroupId { get; set; }
        public long CompanyId { get; set; }
        public string AssignedTo { get; set; }
        public Dictionary<string, string> Values { get; set; } = new Dictionary<string, string>();
    }

    internal class StoredFile
    {
        public long Id { get; set; }
        public string DocumentKey { get; set; }
        public long FolderId { get; set; }
        public string StorageName { get; set; }
        public string TemplateName { get; set; }
        public long SecurityGroupId { get; set; }
        public List<StoredVersion> Versions { get; set; } = new List<StoredVersion>();
    }

    internal class StoredVersion
    {
        public long Id { get; set; }
        public int Version { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedWhen { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedWhen { get; set; }
        public string UpdatedFromDevice { get; set; }
        public string LockedBy { get; set; }
        public DateTime? LockedWhen { get; set; }
        public string Comment { get; set; }
        public string StorageTrackingIdentifier { get; set; }
        public string FileName { get; set; }
        public byte[] Content { get; set; }
    }

    internal class PrintDocument
    {
        public string Identifier { get; set; }
        public string Owner { get; set; }
        public string DocumentKey { get; set; }
        public List<string> Bookmarks { get; set; }
        public List<int> PrintTypes { get; set; }
    }
}
