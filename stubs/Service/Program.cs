// Stands in for the contract service that the add-in reaches through GatewayFunctions (src/gatewayfunctions.cs):
// an HttpListener on the prefix in ContractService.exe.config, answering the add-in's routes from state held in
// memory and seeded from service-data.json. The caller is the user named by "Authorization: Bearer <PrincipalName>"
// (the sign-in stand-in's token); without a known user every route but addin/applicationstate answers 401.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContractService
{
    internal static partial class Program
    {
        private static readonly List<Route> Routes = new List<Route>();

        private static ServiceData data;

        private static void Main()
        {
            string prefix = ConfigurationManager.AppSettings["Service.Prefix"];
            data = ServiceData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "service-data.json"));

            Get("addin/applicationstate", c => data.ApplicationState, anonymous: true);
            Get("addin/userState", UserState);
            Get("addin/GetConsentItems", c => PendingConsents(c.User));
            Post("addin/GiveConsent", GiveConsent);
            Post("addin/help", Help);
            Post("dynamiccontent/getDocumentLinks", c => Links(c, t => t.Links));
            Post("dynamiccontent/getTrainingLinks", c => Links(c, t => t.TrainingLinks));
            Get("csg/me", SecurityGroups);
            Post("csg/documentState", DocumentState);
            Post("csg/confirmDocumentPermissions", c => MayWorkOn(c.User, data.FindContract((string)c.Body["DocumentKey"])));
            Get("bimcotemplate", TemplateTypes);
            Post("bimcotemplate/createDocumentFromTemplate", CreateContract);
            Get("bimcotemplate/{id}/document/track", TrackDownload);
            Post("identity/identifydocument", IdentifyDocument);
            Post("minidatabase/listitems", c => MinidatabaseItems(c, false));
            Post("minidatabase/childitems", c => MinidatabaseItems(c, true));
            Post("csg/replaceDocumentContentFromTrigger", ReplaceDocumentContent);
            Post("csg/setRevisionsAuthor", SetRevisionsAuthor);
            Post("csg/compareDocuments", CompareDocuments);
            Post("print/InitializePrintRequest", InitializePrintRequest);
            Post("print/SubmitPrintRequest", SubmitPrintRequest);
            Get("storage/folderList", c => data.VisibleFolders(c.User).Select(FolderView));
            Get("storage/fileList/{id}", FileList);
            Get("storage/myFileList", MyFiles);
            Get("storage/file/{id}", GetFile);
            Post("storage/fileFromDocumentKey", FileFromDocumentKey);
            Get("storage/fileVersionContent/{id}", FileVersionContent);
            Post("storage/savefile", SaveFile);
            Post("storage/deleteVersion", DeleteVersion);
            Post("storage/lockVersion", c => LockVersion(c, true));
            Post("storage/unlockVersion", c => LockVersion(c, false));
            Post("storage/promoteVersion", PromoteVersion);
            Post("storage/updateFile", UpdateFile);
            Post("storage/allowTracking", AllowTracking);
            Post("storage/createFolder", CreateFolder);
            Post("storage/updateFolder", UpdateFolder);
            Post("storage/deleteFolder", DeleteFolder);
            Get("storage/folderPermissionTargetList", PermissionTargets);

            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            string basePath = new Uri(prefix).AbsolutePath;
            Console.WriteLine("Contract service stand-in listening on " + prefix);

            // One request at a time, so the state needs no locking.
            while (true)
            {
                Handle(listener.GetContext(), basePath);
            }
        }

        private static void Get(string pattern, Func<Call, object> handler, bool anonymous = false) => Routes.Add(new Route("GET", pattern, handler, anonymous));

        private static void Post(string pattern, Func<Call, object> handler) => Routes.Add(new Route("POST", pattern, handler, false));

        private static void Handle(HttpListenerContext context, string basePath)
        {
            var request = context.Request;
            int status = 200;
            string body;
            User user = null;
            try
            {
                string path = request.Url.AbsolutePath.Substring(Math.Min(basePath.Length, request.Url.AbsolutePath.Length)).Trim('/');
                Match match = null;
                var route = Routes.FirstOrDefault(r => r.Method == request.HttpMethod && (match = r.Pattern.Match(path)).Success);
                string authorization = request.Headers["Authorization"] ?? "";
                user = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? data.FindUser(authorization.Substring(7).Trim()) : null;

                if (route == null)
                {
                    status = 404;
                    body = "\"No such route\"";
                }
                else if (user == null && !route.Anonymous)
                {
                    status = 401;
                    body = "\"Unknown or missing bearer user\"";
                }
                else
                {
                    string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    var call = new Call
                    {
                        User = user,
                        Args = match.Groups.Cast<Group>().Skip(1).Select(g => g.Value).ToArray(),
                        Body = text.TrimStart().StartsWith("{") ? JObject.Parse(text) : new JObject()
                    };
                    try
                    {
                        body = JsonConvert.SerializeObject(route.Handler(call));
                    }
                    catch (RefusedException refused)
                    {
                        body = JsonConvert.SerializeObject(Fail(refused.Message));
                    }
                    catch (NotFoundException notFound)
                    {
                        status = 404;
                        body = JsonConvert.SerializeObject(notFound.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = JsonConvert.SerializeObject(ex.Message);
                Console.Error.WriteLine(ex);
            }

            Console.WriteLine("{0} {1} {2} -> {3}", request.HttpMethod, request.Url.AbsolutePath, user?.PrincipalName ?? "-", status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        // A BaseResponseModel answer: Success, Message and the members of extra.
        private static JObject Answer(string message, object extra = null)
        {
            var answer = extra == null ? new JObject() : JObject.FromObject(extra);
            answer["Success"] = true;
            answer["Message"] = message;
            return answer;
        }

        private static JObject Fail(string message, object extra = null)
        {
            var answer = Answer(message, extra);
            answer["Success"] = false;
            return answer;
        }

        private static byte[] Bytes(JToken token) => token == null || token.Type == JTokenType.Null ? null : token.ToObject<byte[]>();

        private static object UserState(Call c)
        {
            var user = c.User;
            return new
            {
                Identity = new
                {
                    user.PrincipalName,
                    user.CustomerStorageMBLimit,
                    data.CompanyOf(user).RegistrationNumber,
                    user.DefaultPrintRecipientMail,
                    user.BusinessEmail,
                    user.IsCompanyAdministrator
                },
                ConsentItems = PendingConsents(user),
                StorageFolders = data.VisibleFolders(user).Select(FolderView)
            };
        }

        private static object PendingConsents(User user) => data.ConsentItems
            .Where(i => i.PendingFor.Contains(user.PrincipalName, StringComparer.OrdinalIgnoreCase))
            .OrderBy(i => i.Priority)
            .Select(i => new { i.ConsentName, i.ConsentLink, i.Priority }).ToList();

        private static object GiveConsent(Call c)
        {
            var item = data.ConsentItems.FirstOrDefault(i => i.ConsentName == (string)c.Body["ConsentName"]);
            if (item == null)
            {
                throw new RefusedException("No consent item named " + c.Body["ConsentName"]);
            }

            item.PendingFor.RemoveAll(p => string.Equals(p, c.User.PrincipalName, StringComparison.OrdinalIgnoreCase));
            return Answer(c.User.PrincipalName + " gave consent to " + item.ConsentName);
        }

        private static object Help(Call c)
        {
            string code = (string)c.Body["HelpCode"] ?? "";
            string html;
            if (!data.HelpTexts.TryGetValue(code, out html))
            {
                html = "<p>No help text is available for <b>" + WebUtility.HtmlEncode(code) + "</b>.</p>";
            }

            return new { HelpHtml = html };
        }

        private static Contract CompanyContract(User user, string identifier)
        {
            var contract = data.FindContract(identifier);
            return contract != null && contract.CompanyId == user.CompanyId ? contract : null;
        }

        private static Template TemplateOf(Contract contract) => data.Templates.Single(t => t.Id == contract.TemplateId);

        private static object Links(Call c, Func<Template, List<Link>> links)
        {
            var contract = CompanyContract(c.User, (string)c.Body["DocumentKey"]);
            return contract == null ? new List<Link>() : links(TemplateOf(contract));
        }

        private static object SecurityGroups(Call c) => data.SecurityGroups
            .Where(g => g.CompanyId == c.User.CompanyId && (data.IsMember(c.User, g.Id) || data.IsGuest(c.User, g.Id)))
            .Select(g => new { g.Id, g.Name, Guest = !data.IsMember(c.User, g.Id) }).ToList();

        // A contract a user may work on: one of the user's company, in a security group the user is a member or guest of.
        private static bool MayWorkOn(User user, Contract contract) =>
            contract != null && contract.CompanyId == user.CompanyId && (data.IsMember(user, contract.SecurityGroupId) || data.IsGuest(user, contract.SecurityGroupId));

        private static object DocumentState(Call c)
        {
            var contract = data.FindContract((string)c.Body["Identifier"]);
            if (contract == null)
            {
                throw new NotFoundException("No contract has the identifier " + c.Body["Identifier"]);
            }

            var template = TemplateOf(contract);
            bool access = MayWorkOn(c.User, contract);
            return new
            {
                AllowPrintFinal = access && template.AllowPrintFinal,
                AllowPrintWorkingCopy = access && template.AllowPrintWorkingCopy,
                AllowReverseChanges = access && template.AllowReverseChanges,
                AllowAuthorChange = access && template.AllowAuthorChange,
                AllowCompare = access && template.AllowCompare,
                AllowRiderClauseInsertion = access && template.AllowRiderClauseInsertion,
                DocumentChangeTriggerList = access ? template.Fields.Where(f => f.Trigger).Select(f => f.Name).ToList() : new List<string>(),
                ContentControlGroups = template.ContentControlGroups.Where(g => access).Select(g => new { g.Id, FirstContentControlIdentifier = g.First, SecondContentControlIdenfitier = g.Second })
            };
        }

        private static object TemplateTypes(Call c) => data.TemplateTypes
            .Select(t => new { t.Id, t.Name, Templates = data.Templates.Where(x => x.TypeId == t.Id).Select(x => new { x.Id, x.Name, IsCustomerStorageVersion = false }).ToList() })
            .Where(t => t.Templates.Count > 0).ToList();

        private static object CreateContract(Call c)
        {
            long groupId = (long)c.Body["ContractSecurityGroupId"];
            var group = data.SecurityGroups.FirstOrDefault(g => g.Id == groupId && g.CompanyId == c.User.CompanyId);
            if (group == null || !data.IsMember(c.User, group.Id))
            {
                return Fail("You may not create contracts in this contract security group");
            }

            long templateId = (long)c.Body["TemplateImageId"];
            var template = data.Templates.FirstOrDefault(t => t.Id == templateId);
            if (template == null)
            {
                return Fail("No template has the id " + templateId);
            }

            var contract = new Contract
            {
                Identifier = Guid.NewGuid().ToString(),
                TemplateId = template.Id,
                SecurityGroupId = group.Id,
                CompanyId = c.User.CompanyId,
                AssignedTo = c.User.PrincipalName
            };
            data.Contracts.Add(contract);

            return Answer("Contract " + contract.Identifier + " created from " + template.Name + " in " + group.Name, new
            {
                FileData = Documents.BuildContract(template, contract.Identifier, null, data.Minidatabase)
            });
        }

        private static object TrackDownload(Call c)
        {
            var template = data.Templates.FirstOrDefault(t => t.Id == long.Parse(c.Args[0]));
            if (template == null)
            {
                throw new NotFoundException("No template has the id " + c.Args[0]);
            }

            data.DownloadEvents.Add(JObject.FromObject(new { TemplateId = template.Id, c.User.PrincipalName, When = DateTime.UtcNow }));
            return "Download of " + template.Name + " by " + c.User.PrincipalName + " recorded";
        }

        private static object IdentifyDocument(Call c)
        {
            var contract = data.FindContract(Documents.ReadIdentifier(Bytes(c.Body["Content"])));
            bool owned = contract != null && contract.CompanyId == c.User.CompanyId;
            return new
            {
                IsSmartContract = contract != null,
                OwnedByUsersCompany = owned,
                AssignedToUser = owned && string.Equals(contract.AssignedTo, c.User.PrincipalName, StringComparison.OrdinalIgnoreCase),
                ContractSecurityGroupName = owned ? data.SecurityGroups.Single(g => g.Id == contract.SecurityGroupId).Name : null
            };
        }

        // The data sets of a table for the scope, filter and content asked for (with a parent: that data set and its
        // children), as [{"ID":..,"Value":..}]. COMPANY scope only reaches the user's own company's data.
        private static object MinidatabaseItems(Call c, bool children)
        {
            string table = (string)c.Body["Table"];
            string content = (string)c.Body["Content"];
            string scope = (string)c.Body["ScopeName"];
            string filter = (string)c.Body["TableFilter"] ?? "";
            int scopeValue = (int)c.Body["ScopeValue"];
            int? parent = children ? (int?)c.Body["ParentId"] : null;

            if (scope == "COMPANY" && scopeValue.ToString() != data.CompanyOf(c.User).RegistrationNumber)
            {
                return new JArray();
            }

            return data.Minidatabase
                .Where(r => string.Equals(r.Table, table, StringComparison.OrdinalIgnoreCase) && r.Scope == scope && r.ScopeValue == scopeValue
                    && (r.Filter ?? "") == filter && r.Values.ContainsKey(content) && (!children || r.Id == parent || r.ParentId == parent))
                .Select(r => new { ID = r.Id, Value = r.Values[content] }).ToList();
        }

        private static object ReplaceDocumentContent(Call c)
        {
            var file = c.Body["File"];
            byte[] content = Bytes(file["FileContent"]);
            string trigger = (string)c.Body["SourceIdentifier"];
            string value = ((string)c.Body["SourceValue"] ?? "").Trim();
            var unchanged = new { ResultFile = new { FileContent = content }, BookmarkName = (string)null };

            var contract = Documents.IsDocx(content) ? CompanyContract(c.User, Documents.ReadIdentifier(content)) : null;
            if (contract == null)
            {
                return Fail("The document is not a contract of your company", unchanged);
            }

            var template = TemplateOf(contract);
            var replacement = template.Replacements.FirstOrDefault(r => r.Trigger == trigger && string.Equals(r.Value, value, StringComparison.OrdinalIgnoreCase));
            if (replacement == null)
            {
                return Fail(template.Name + " has no content for " + trigger + " = " + value, unchanged);
            }

            bool replaced = false;
            byte[] result = Documents.Edit(content, d => replaced = Documents.ReplaceBookmarkText(d, replacement.Bookmark, replacement.Text));
            if (!replaced)
            {
                return Fail("The document has no bookmark " + replacement.Bookmark, unchanged);
            }

            contract.Values[trigger] = value;
            return Answer(replacement.Bookmark + " replaced for " + trigger + " = " + value, new
            {
                ResultFile = new { FileContent = result },
                BookmarkName = replacement.Bookmark
            });
        }

        private static object SetRevisionsAuthor(Call c)
        {
            string author = ((string)c.Body["AuthorName"] ?? "").Trim();
            byte[] content = Bytes(c.Body["FileContent"]);
            if (author.Length == 0)
            {
                return Fail("An author name is required");
            }

            if (!Documents.IsDocx(content))
            {
                return Fail("The file is not a Word document (.docx)");
            }

            int count = 0;
            byte[] result = Documents.Edit(content, d => count = Documents.SetRevisionsAuthor(d, author));
            return Answer(count + " tracked changes now by " + author, new { FileData = result });
        }

        private static object CompareDocuments(Call c)
        {
            var files = new[] { c.Body["File1"], c.Body["File2"] };
            foreach (var file in files)
            {
                if (file == null || file.Type == JTokenType.Null || !Documents.IsDocx(Bytes(file["FileContent"])))
                {
                    return Fail((file?.Type == JTokenType.Object ? (string)file["FileName"] : "A file") + " is not a Word document (.docx)");
                }
            }

            string name1 = (string)files[0]["FileName"], name2 = (string)files[1]["FileName"];
            var paragraphs1 = Documents.Paragraphs(Bytes(files[0]["FileContent"]));
            var paragraphs2 = Documents.Paragraphs(Bytes(files[1]["FileContent"]));
            var only1 = Except(paragraphs1, paragraphs2);
            var only2 = Except(paragraphs2, paragraphs1);

            var lines = new List<string> { "Comparison of " + name1 + " and " + name2, "Compared for " + c.User.PrincipalName + " on " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm") + " UTC", "" };
            if (only1.Count + only2.Count == 0)
            {
                lines.Add("No paragraphs differ.");
            }
            else
            {
                lines.Add("Paragraphs only in " + name1 + " (" + only1.Count + "):");
                lines.AddRange(only1.Select(p => "- " + p));
                lines.Add("");
                lines.Add("Paragraphs only in " + name2 + " (" + only2.Count + "):");
                lines.AddRange(only2.Select(p => "+ " + p));
            }

            return Answer((only1.Count + only2.Count) + " paragraphs differ", new { ResultDocument = new { FileContent = Documents.Pdf(lines) } });
        }

        // The paragraphs of first that second lacks, each occurrence counted once.
        private static List<string> Except(List<string> first, List<string> second)
        {
            var rest = new List<string>(second);
            return first.Where(p => !rest.Remove(p)).ToList();
        }

        private static object InitializePrintRequest(Call c)
        {
            byte[] content = Bytes(c.Body["Data"]);
            var contract = Documents.IsDocx(content) ? CompanyContract(c.User, Documents.ReadIdentifier(content)) : null;
            if (contract == null)
            {
                return Fail("Only contracts of your company can be sent as PDF");
            }

            var template = TemplateOf(contract);
            var printTypes = data.PrintTypes.Where(p => (bool)typeof(Template).GetProperty(p.AllowedBy).GetValue(template)).ToList();
            if (printTypes.Count == 0)
            {
                return Fail(template.Name + " contracts may not be printed");
            }

            var document = new PrintDocument
            {
                Identifier = Guid.NewGuid().ToString(),
                Owner = c.User.PrincipalName,
                DocumentKey = contract.Identifier,
                Bookmarks = Documents.Bookmarks(content),
                PrintTypes = printTypes.Select(p => p.Type).ToList()
            };
            data.PrintDocuments.Add(document);

            return Answer("", new
            {
                StorageItemIdentifier = document.Identifier,
                PrintTypes = printTypes.Select(p => new { PrintType = p.Type, p.Name, p.Cost, PrintOptions = p.Options }),
                ClauseReductionOptions = new { BookmarkList = document.Bookmarks.Select(b => new { BookmarkName = b }) }
            });
        }

        private static object SubmitPrintRequest(Call c)
        {
            var request = c.Body;
            var document = data.PrintDocuments.FirstOrDefault(d => d.Identifier == (string)request["StorageItemId"] && d.Owner == c.User.PrincipalName);
            if (document == null)
            {
                return Fail("The document of this request was not stored; start the request again");
            }

            var printType = data.PrintTypes.FirstOrDefault(p => p.Type == (int)request["PrintType"] && document.PrintTypes.Contains(p.Type));
            if (printType == null)
            {
                return Fail("Print type " + request["PrintType"] + " is not available for this document");
            }

            if (string.IsNullOrWhiteSpace((string)request["Recipients"]))
            {
                return Fail("At least one recipient is required");
            }

            var settings = request["RuntimeSettings"] as JObject ?? new JObject();
            var chosen = (settings["Options"] as JArray ?? new JArray()).ToDictionary(o => (string)o["OptionCode"] ?? "", o => (string)o["ChoiceCode"]);
            foreach (var option in printType.Options)
            {
                string choice;
                if (!chosen.TryGetValue(option.Code, out choice) || !option.ChoiceList.Any(x => x.Code == choice))
                {
                    return Fail("Choose one of the choices for " + option.Description);
                }
            }

            var reduced = (settings["ReductedClauses"] as JArray ?? new JArray()).Select(x => (string)x).ToList();
            string unknown = reduced.FirstOrDefault(b => !document.Bookmarks.Contains(b));
            if (unknown != null)
            {
                return Fail("The document has no clause " + unknown);
            }

            byte[] extra = Bytes(request["AdditionalPdfFileContent"]);
            if (extra != null)
            {
                int maximum = int.Parse((string)data.ApplicationState["GlobalSettings"]["Addin.Printing.AdditionalDocumentMaxSize"]);
                if (extra.Length < 5 || Encoding.ASCII.GetString(extra, 0, 5) != "%PDF-")
                {
                    return Fail(request["AdditionalPdfFileName"] + " is not a PDF file");
                }

                if (extra.Length > maximum * 1024)
                {
                    return Fail(string.Format("{0} exceeds {1} KB", request["AdditionalPdfFileName"], maximum));
                }
            }

            string number = "PR-" + (data.PrintRequests.Count + 1).ToString("D5");
            var record = (JObject)request.DeepClone();
            record["Number"] = number;
            record["User"] = c.User.PrincipalName;
            record["DocumentKey"] = document.DocumentKey;
            record["Submitted"] = DateTime.UtcNow;
            data.PrintRequests.Add(record);

            return Answer(string.Format("Print request {0} for \"{1}\" ({2}{3}{4}) was submitted; the PDF will be sent to {5}", number, request["DocumentTitle"], printType.Name,
                printType.Cost > 0 ? ", EUR " + printType.Cost : "", reduced.Count > 0 ? ", without " + string.Join(", ", reduced) : "", request["Recipients"]));
        }

        private sealed class Route
        {
            public Route(string method, string pattern, Func<Call, object> handler, bool anonymous)
            {
                Method = method;
                Pattern = new Regex("^" + pattern.Replace("{id}", @"(\d+)") + "$", RegexOptions.IgnoreCase);
                Handler = handler;
                Anonymous = anonymous;
            }

            public string Method { get; }

            public Regex Pattern { get; }

            public Func<Call, object> Handler { get; }

            public bool Anonymous { get; }
        }

        private sealed class Call
        {
            public User User { get; set; }

            public JObject Body { get; set; }

            public string[] Args { get; set; }
        }

        // A request the service understood and turned down: answered 200 with Success false and the reason.
        private sealed class RefusedException : Exception
        {
            public RefusedException(string message) : base(message)
            {
            }
        }

        private sealed class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
