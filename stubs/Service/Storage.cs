// Stands in for the contract service's customer storage: folders with permissions, files and their versions
// (owner, lock, tracking identifier, content), answering the add-in's storage/* routes.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ContractService
{
    internal static partial class Program
    {
        private static object FolderView(Folder folder) => new
        {
            folder.Id,
            folder.Name,
            folder.ParentFolderId,
            folder.IsPublic,
            folder.IsSystem,
            HasFiles = data.Files.Any(f => f.FolderId == folder.Id),
            Permissions = folder.Permissions.Select(p => new
            {
                p.ContractSecurityGroupId,
                p.CompanyProfileId,
                p.UserId
            })
        };

        // Versions newest first; with mineFirst the user's own versions lead (callers take Versions.First() as theirs).
        private static object FileView(StoredFile file, User user, bool mineFirst = false) => new
        {
            Versions = file.Versions.OrderBy(v => mineFirst && v.UpdatedBy != user.PrincipalName).ThenByDescending(v => v.UpdatedWhen).Select(v => new
            {
                v.Id,
                FileId = file.Id,
                v.CreatedWhen,
                v.Version,
                v.UpdatedBy,
                v.UpdatedWhen,
                v.UpdatedFromDevice,
                v.LockedWhen,
                v.Comment,
                v.StorageTrackingIdentifier
            }),
            file.Id,
            file.TemplateName,
            file.StorageName,
            file.FolderId,
            FolderName = data.Folders.Single(f => f.Id == file.FolderId).Name,
            ContractSecurityGroupId = file.SecurityGroupId,
            ContractSecurityGroupName = data.SecurityGroups.FirstOrDefault(g => g.Id == file.SecurityGroupId)?.Name
        };

        private static Folder VisibleFolder(User user, long id) => data.VisibleFolders(user).FirstOrDefault(f => f.Id == id);

        // Files of the user's company: the folder's company decides.
        private static IEnumerable<StoredFile> CompanyFiles(User user) => data.Files.Where(f => data.Folders.Single(x => x.Id == f.FolderId).CompanyId == user.CompanyId);

        private static StoredFile VisibleFile(User user, long id) => data.Files.FirstOrDefault(f => f.Id == id && VisibleFolder(user, f.FolderId) != null);

        private static Tuple<StoredFile, StoredVersion> VisibleVersion(User user, long versionId)
        {
            var file = data.Files.FirstOrDefault(f => f.Versions.Any(v => v.Id == versionId) && VisibleFolder(user, f.FolderId) != null);
            if (file == null)
            {
                throw new RefusedException("Version " + versionId + " is not in a storage folder you can reach");
            }

            return Tuple.Create(file, file.Versions.Single(v => v.Id == versionId));
        }

        private static void RequireStorage(User user)
        {
            if (user.CustomerStorageMBLimit <= 0)
            {
                throw new RefusedException("Your account has no storage");
            }
        }

        private static void RequireAdministrator(User user)
        {
            if (!user.IsCompanyAdministrator)
            {
                throw new RefusedException("Only company administrators manage storage folders");
            }
        }

        private static object FileList(Call c)
        {
            long folderId = long.Parse(c.Args[0]);
            return VisibleFolder(c.User, folderId) == null ? new List<object>() : data.Files.Where(f => f.FolderId == folderId).Select(f => FileView(f, c.User)).ToList();
        }

        private static object MyFiles(Call c) => CompanyFiles(c.User)
            .Where(f => f.Versions.Any(v => v.UpdatedBy == c.User.PrincipalName || v.CreatedBy == c.User.PrincipalName))
            .Select(f => FileView(f, c.User, true)).ToList();

        private static object GetFile(Call c)
        {
            var file = VisibleFile(c.User, long.Parse(c.Args[0]));
            if (file == null)
            {
                throw new NotFoundException("No storage file " + c.Args[0]);
            }

            return FileView(file, c.User);
        }

        // The file stored for a document, also when its folder is closed to the user (the pane says so); null when none.
        private static object FileFromDocumentKey(Call c)
        {
            string key = (string)c.Body["Identifier"];
            var file = string.IsNullOrEmpty(key) ? null : CompanyFiles(c.User).FirstOrDefault(f => string.Equals(f.DocumentKey, key, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : FileView(file, c.User);
        }

        private static object FileVersionContent(Call c)
        {
            var found = VisibleVersion(c.User, long.Parse(c.Args[0]));
            return Answer("", new { File = new { found.Item2.FileName, FileContent = found.Item2.Content } });
        }

        private static StoredVersion NewVersion(StoredFile file, User user, JObject request)
        {
            var version = new StoredVersion
            {
                Id = data.NextVersionId(),
                Version = file.Versions.Select(v => v.Version).DefaultIfEmpty().Max() + 1,
                CreatedBy = user.PrincipalName,
                CreatedWhen = DateTime.UtcNow,
                UpdatedBy = user.PrincipalName,
                UpdatedWhen = DateTime.UtcNow,
                UpdatedFromDevice = (string)request["DeviceName"],
                Comment = (string)request["Comment"] ?? "",
                StorageTrackingIdentifier = Guid.NewGuid().ToString(),
                FileName = (string)request["File"]?["FileName"],
                Content = Bytes(request["File"]?["FileContent"])
            };
            file.Versions.Add(version);
            return version;
        }

        private static object Saved(StoredVersion version, string message) => Answer(message, new
        {
            VersionId = version.Id,
            version.StorageTrackingIdentifier
        });

        // VersionId 0: the user's new version of the stored file whose identifier the content holds, else a new file in
        // the folder asked for. Any other VersionId: that version overwritten, unless another user holds its lock.
        private static object SaveFile(Call c)
        {
            var request = c.Body;
            RequireStorage(c.User);
            byte[] content = Bytes(request["File"]?["FileContent"]);
            if (content == null)
            {
                return Fail("The request holds no file");
            }

            long versionId = (long?)request["VersionId"] ?? 0;
            if (versionId != 0)
            {
                var found = VisibleVersion(c.User, versionId);
                var version = found.Item2;
                if (version.LockedBy != null && version.LockedBy != c.User.PrincipalName)
                {
                    return Fail("Version " + version.Version + " of " + found.Item1.StorageName + " is locked by " + version.LockedBy);
                }

                version.Content = content;
                version.FileName = (string)request["File"]["FileName"] ?? version.FileName;
                version.UpdatedBy = c.User.PrincipalName;
                version.UpdatedWhen = DateTime.UtcNow;
                version.UpdatedFromDevice = (string)request["DeviceName"];
                if (!string.IsNullOrEmpty((string)request["Comment"]))
                {
                    version.Comment = (string)request["Comment"];
                }

                return Saved(version, "Version " + version.Version + " of " + found.Item1.StorageName + " overwritten" + ((bool?)request["IsTrackedSave"] == true ? " by a tracked save" : ""));
            }

            string key = Documents.ReadIdentifier(content);
            var stored = key == null ? null : CompanyFiles(c.User).FirstOrDefault(f => string.Equals(f.DocumentKey, key, StringComparison.OrdinalIgnoreCase));
            if (stored != null)
            {
                if (VisibleFolder(c.User, stored.FolderId) == null)
                {
                    return Fail("You do not have permissions to the folder of " + stored.StorageName);
                }

                var version = NewVersion(stored, c.User, request);
                return Saved(version, "Your version " + version.Version + " of " + stored.StorageName + " stored");
            }

            string name = ((string)request["StorageName"] ?? "").Trim();
            var folder = VisibleFolder(c.User, (long?)request["CustomerFolderId"] ?? 0);
            if (name.Length == 0)
            {
                return Fail("A storage name is required");
            }

            if (folder == null)
            {
                return Fail("Choose a storage folder you can reach");
            }

            var contract = CompanyContract(c.User, key);
            var file = new StoredFile
            {
                Id = data.NextFileId(),
                DocumentKey = key,
                FolderId = folder.Id,
                StorageName = name,
                TemplateName = contract == null ? "Document" : TemplateOf(contract).Name,
                SecurityGroupId = contract?.SecurityGroupId ?? 0
            };
            data.Files.Add(file);
            return Saved(NewVersion(file, c.User, request), name + " stored in " + folder.Name);
        }

        private static object DeleteVersion(Call c)
        {
            var found = VisibleVersion(c.User, (long)c.Body["Id"]);
            var version = found.Item2;
            if (version.CreatedBy != c.User.PrincipalName && !c.User.IsCompanyAdministrator)
            {
                return Fail("Only the owner of a version or a company administrator may delete it");
            }

            if (version.LockedBy != null && version.LockedBy != c.User.PrincipalName)
            {
                return Fail("Version " + version.Version + " is locked by " + version.LockedBy);
            }

            found.Item1.Versions.Remove(version);
            if (found.Item1.Versions.Count == 0)
            {
                data.Files.Remove(found.Item1);
            }

            return Answer("Version " + version.Version + " of " + found.Item1.StorageName + " deleted");
        }

        private static object LockVersion(Call c, bool locking)
        {
            var found = VisibleVersion(c.User, (long)c.Body["Id"]);
            var version = found.Item2;
            if (version.LockedBy != null && version.LockedBy != c.User.PrincipalName && !(c.User.IsCompanyAdministrator && !locking))
            {
                return Fail("Version " + version.Version + " is locked by " + version.LockedBy);
            }

            version.LockedBy = locking ? c.User.PrincipalName : null;
            version.LockedWhen = locking ? DateTime.UtcNow : (DateTime?)null;
            return Answer("Version " + version.Version + " of " + found.Item1.StorageName + (locking ? " locked" : " unlocked"));
        }

        // A new storage file made from a version: the content gets a new document identifier, registered as a contract
        // of the chosen security group when the version was one.
        private static object PromoteVersion(Call c)
        {
            var request = c.Body;
            RequireStorage(c.User);
            var found = VisibleVersion(c.User, (long)request["VersionId"]);
            string name = ((string)request["StorageName"] ?? "").Trim();
            var folder = VisibleFolder(c.User, (long?)request["StorageFolderId"] ?? 0);
            long groupId = (long?)request["ContractSecurityGroupId"] ?? 0;
            if (name.Length == 0 || folder == null)
            {
                return Fail("A storage name and a folder you can reach are required");
            }

            if (!data.SecurityGroups.Any(g => g.Id == groupId && g.CompanyId == c.User.CompanyId) || !data.IsMember(c.User, groupId))
            {
                return Fail("You are not a member of that contract security group");
            }

            string key = Guid.NewGuid().ToString();
            var source = data.FindContract(found.Item1.DocumentKey);
            if (source != null)
            {
                data.Contracts.Add(new Contract
                {
                    Identifier = key,
                    TemplateId = source.TemplateId,
                    SecurityGroupId = groupId,
                    CompanyId = c.User.CompanyId,
                    AssignedTo = c.User.PrincipalName,
                    Values = new Dictionary<string, string>(source.Values)
                });
            }

            var file = new StoredFile
            {
                Id = data.NextFileId(),
                DocumentKey = key,
                FolderId = folder.Id,
                StorageName = name,
                TemplateName = found.Item1.TemplateName,
                SecurityGroupId = groupId
            };
            data.Files.Add(file);
            var version = NewVersion(file, c.User, new JObject
            {
                ["Comment"] = (string)request["Comment"] ?? "",
                ["File"] = new JObject
                {
                    ["FileName"] = found.Item2.FileName,
                    ["FileContent"] = Documents.Edit(found.Item2.Content, d => Documents.SetCustomProperty(d, Documents.IdentifierKey, key))
                }
            });
            return Saved(version, name + " created from version " + found.Item2.Version + " of " + found.Item1.StorageName);
        }

        private static object UpdateFile(Call c)
        {
            var file = VisibleFile(c.User, (long)c.Body["Id"]);
            var folder = VisibleFolder(c.User, (long?)c.Body["StorageFolderId"] ?? 0);
            string name = ((string)c.Body["Name"] ?? "").Trim();
            if (file == null || folder == null || name.Length == 0)
            {
                return Fail("A stored file, a folder you can reach and a name are required");
            }

            file.StorageName = name;
            file.FolderId = folder.Id;
            return Answer(name + " is now in " + folder.Name);
        }

        // Tracked saves are for the owner of the version the tracking identifier names.
        private static object AllowTracking(Call c)
        {
            string identifier = (string)c.Body["Identifier"];
            var version = CompanyFiles(c.User).SelectMany(f => f.Versions).FirstOrDefault(v => v.StorageTrackingIdentifier == identifier);
            if (version == null)
            {
                return Fail("No stored version has the tracking identifier " + identifier);
            }

            return version.CreatedBy == c.User.PrincipalName ? Answer("Tracking allowed") : Fail("Version " + version.Version + " belongs to " + version.CreatedBy);
        }

        private static object CreateFolder(Call c)
        {
            RequireAdministrator(c.User);
            string name = ((string)c.Body["Name"] ?? "").Trim();
            if (name.Length == 0)
            {
                return Fail("A folder name is required");
            }

            var folder = new Folder { Id = data.NextFolderId(), CompanyId = c.User.CompanyId, Name = name, IsPublic = (bool?)c.Body["IsPublic"] ?? false };
            data.Folders.Add(folder);
            return Answer("Folder " + name + " created", new { EntityId = folder.Id });
        }

        // Name, public flag, parent (a root folder; folders are two levels deep) and the complete permission set.
        private static object UpdateFolder(Call c)
        {
            RequireAdministrator(c.User);
            var request = c.Body;
            var folder = data.Folders.FirstOrDefault(f => f.Id == (long)request["Id"] && f.CompanyId == c.User.CompanyId);
            string name = ((string)request["Name"] ?? "").Trim();
            long? parentId = (long?)request["ParentFolderId"];
            if (folder == null || folder.IsSystem || name.Length == 0)
            {
                return Fail("Only a named folder of your company that is no system folder can be changed");
            }

            if (parentId.HasValue && (parentId == folder.Id || data.Folders.Any(f => f.ParentFolderId == folder.Id)
                || !data.Folders.Any(f => f.Id == parentId && f.CompanyId == c.User.CompanyId && !f.ParentFolderId.HasValue)))
            {
                return Fail("The parent must be another root folder, and a folder with sub-folders stays a root folder");
            }

            var permissions = new List<Permission>();
            foreach (var p in request["Permissions"] as JArray ?? new JArray())
            {
                var permission = new Permission
                {
                    ContractSecurityGroupId = (long?)p["ContractSecurityGroupId"],
                    CompanyProfileId = (long?)p["CompanyProfileId"],
                    UserId = (long?)p["UserId"]
                };
                bool valid = data.SecurityGroups.Any(g => g.Id == permission.ContractSecurityGroupId && g.CompanyId == c.User.CompanyId)
                    || permission.CompanyProfileId == c.User.CompanyId
                    || data.Users.Any(u => u.Id == permission.UserId && u.CompanyId == c.User.CompanyId);
                if (!valid)
                {
                    return Fail("A permission names no group, profile or user of your company");
                }

                permissions.Add(permission);
            }

            folder.Name = name;
            folder.IsPublic = (bool?)request["IsPublic"] ?? false;
            folder.ParentFolderId = parentId;
            folder.Permissions = permissions;
            return Answer("Folder " + name + " updated");
        }

        private static object DeleteFolder(Call c)
        {
            RequireAdministrator(c.User);
            var folder = data.Folders.FirstOrDefault(f => f.Id == (long)c.Body["Id"] && f.CompanyId == c.User.CompanyId);
            if (folder == null || folder.IsSystem)
            {
                return Fail("Only a folder of your company that is no system folder can be deleted");
            }

            if (data.Files.Any(f => f.FolderId == folder.Id) || data.Folders.Any(f => f.ParentFolderId == folder.Id))
            {
                return Fail(folder.Name + " still holds files or folders");
            }

            data.Folders.Remove(folder);
            return Answer("Folder " + folder.Name + " deleted");
        }

        // Type 10: contract security groups, 20: company profiles, 30: users - all of the user's company.
        private static object PermissionTargets(Call c) => data.SecurityGroups.Where(g => g.CompanyId == c.User.CompanyId).Select(g => new { g.Id, g.Name, TargetType = 10 })
            .Concat(data.Companies.Where(x => x.Id == c.User.CompanyId).Select(x => new { x.Id, x.Name, TargetType = 20 }))
            .Concat(data.Users.Where(u => u.CompanyId == c.User.CompanyId).Select(u => new { u.Id, Name = u.PrincipalName, TargetType = 30 })).ToList();
    }
}
