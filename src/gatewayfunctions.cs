using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Caching;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using ZALBEFEN.Addins.WindowsWordAddin.Models;
using ZALBEFEN.Addins.WindowsWordAddin.Models.V2;

namespace ZALBEFEN.Addins.WindowsWordAddin
{
    /// <summary>
    /// All service calls go through GetFromApiClient or PostToApiClient, and these catch every
    /// exception and return default(T). A failed call therefore reaches the caller as null, false
    /// or zero rather than as an exception.
    /// </summary>
    public class GatewayFunctions
    {
        // Implementing Native interop method
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);

        /// <summary>
        /// These settings are read once, when the type is first used. A missing RedirectUri setting
        /// makes new Uri throw, and the type initializer fails with it.
        /// </summary>
        private static string clientId = ConfigurationManager.AppSettings["ida:ClientId"];
        private static Uri redirectUri = new Uri(ConfigurationManager.AppSettings["ida:RedirectUri"]);
        private static string authority = ConfigurationManager.AppSettings["ida:Authority"];
        private static string authorityMultiTenant = ConfigurationManager.AppSettings["ida:Authority.MultiTenant"];
        private static string appResourceId = ConfigurationManager.AppSettings["app:ApplicationResourceId"];

        private static string apiBaseAddress = ConfigurationManager.AppSettings["Service.BaseAddress"];

        /// <summary>
        /// This key is shared by GetAccessToken, which fills it, and SignoutUser, which removes it.
        /// </summary>
        private static string accessTokenCacheKey = "CachedAccessToken";

        public static async Task<BaseResponseModel> LoginUser()
        {
            //let's check if multi tenant endpoint is configured
            string authorityToBeUsed = Globals.ThisAddIn.ClientState.MultiTenant ? authorityMultiTenant : authority;

            try
            {
                var authContext = new AuthenticationContext(authorityToBeUsed, new FileTokenCache());
                // PromptBehavior.Always shows the sign-in prompt even when the token cache already
                // holds a usable token.
                var authResult = AsyncHelper.RunSync(() => authContext.AcquireTokenAsync(appResourceId, clientId, redirectUri, new PlatformParameters(PromptBehavior.Always)));

                GlobalFunctions.WriteApplicationLog("User was successfully signed in");

                return new BaseResponseModel { Success = true, Message = "" };
            }
            catch (Exception e1)
            {
                // On failure Message stays unset. The exception text only reaches the application
                // log.
                var resp = new BaseResponseModel();
                resp.Success = false;
                GlobalFunctions.WriteApplicationLog("Error caught in LoginUser: " + e1.Message);
                return resp;
            }
        }

        public static async Task<bool> SignoutUser()
        {
            string authorityToBeUsed = Globals.ThisAddIn.ClientState.MultiTenant ? authorityMultiTenant : authority;

            var authContext = new AuthenticationContext(authorityToBeUsed, new FileTokenCache());
            // Clearing the file cache alone is not enough. GetAccessToken would keep serving the
            // in-memory token for up to ten minutes, so the MemoryCache entry is also removed
            // below.
            authContext.TokenCache.Clear();

            InternetSetOption(IntPtr.Zero, 42, IntPtr.Zero, 0);

            GlobalFunctions.WriteApplicationLog("User was successfully signed out");

            // remove the cached access token
            MemoryCache.Default.Remove(accessTokenCacheKey);

            return true;
        }

        public static async Task<List<EVRADORClause>> GetClauses()
        {
            return await GetFromApiClient<List<EVRADORClause>>("addin/clauselist");
        }

        public static async Task<List<DocumentLinkViewModel>> GetDocumentLinks(string documentKey)
        {
            return await PostToApiClient<List<DocumentLinkViewModel>, DocumentLinkRequest>(new DocumentLinkRequest { DocumentKey = documentKey }, "dynamiccontent/getDocumentLinks");
        }

        public static async Task<List<DocumentLinkViewModel>> GetRelevantTraining(string documentKey)
        {
            return await PostToApiClient<List<DocumentLinkViewModel>, DocumentLinkRequest>(new DocumentLinkRequest { DocumentKey = documentKey }, "dynamiccontent/getTrainingLinks");
        }

        public static async Task<List<SupportCategoryModel>> GetSupportCategories()
        {
            return await GetFromApiClient<List<SupportCategoryModel>>("dynamiccontent/getSupportCategories");
        }

        public static async Task<BaseResponseModel> SubmitSupportQuestion(SupportRequestModel model)
        {
            // Send it on its way
            return await PostToApiClient<BaseResponseModel, SupportRequestModel>(model, "dynamiccontent/createSupportRequest");
        }

        public static async Task<List<ContractSecurityGroupModel>> GetContractSecurityGroups()
        {
            return await GetFromApiClient<List<ContractSecurityGroupModel>>("csg/me");
        }

        public static async Task<List<DownloadTemplateTypeViewModel>> GetTemplateTypesAndTemplates()
        {
            return await GetFromApiClient<List<DownloadTemplateTypeViewModel>>("bimcotemplate");
        }

        public static async Task<DocumentCreateResponse> CreateContract(DocumentCreateRequest request)
        {
            return await PostToApiClient<DocumentCreateResponse, DocumentCreateRequest>(request, "bimcotemplate/createDocumentFromTemplate");
        }

        public static async Task<bool> CreateContractDownloadEventLogEntry(Int64 templateId, string fileName)
        {
            // This always returns true. A failed call returns default(T), which is discarded.
            await GetFromApiClient<string>(String.Format("bimcotemplate/{0}/document/track", templateId));
            return true;
        }

        /// <summary>
        /// Wrapper function to undo revision on a given range identified by bookmark name, using SaaS revision visibility enforcement
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static async Task<UndoRevisionsResponseModel> UndoRevisionsOnRange(UndoRevisionsRequestModel model)
        {
            string functionRoute = "csg/reverseChangesV3";
            return await PostToApiClient<UndoRevisionsResponseModel, UndoRevisionsRequestModel>(model, functionRoute);
        }

        public static async Task<bool> ConfirmDocumentOwnership(string documentKey)
        {
            // Json.NET writes the ExpandoObject's added members as properties of a JSON object,
            // here {"DocumentKey": ...}.
            dynamic requestData = new ExpandoObject();
            requestData.DocumentKey = documentKey;
            string functionRoute = "csg/confirmDocumentPermissions";

            return await PostToApiClient<bool, object>(requestData, functionRoute);
        }

        public static async Task<bool> MarkClauseAsDownloaded(Int64 clauseId)
        {
            string functionRoute = String.Format("bimcoclauses/{0}", clauseId);
            // An empty string serialises to the two-character JSON string "" as the request body.
            // A failed call returns false.
            return await PostToApiClient<bool, string>("", functionRoute);
        }

        public static async Task<List<FAQEntryModel>> GetFaqEntries()
        {
            return await GetFromApiClient<List<FAQEntryModel>>("addin/faqlist");
        }

        public static async Task<IdentifyModelResponseModel> IdentifyDocument(IdentifyDocumentModel model)
        {
            dynamic requestData = new ExpandoObject();
            requestData.Content = model.FileContent;
            requestData.OriginalFileName = model.FileName;
            string functionRoute = "identity/identifydocument";

            return await PostToApiClient<IdentifyModelResponseModel, object>(requestData, functionRoute);
        }

        public static async Task<string> GetMinidatabaseValuesAsJson(Int32 scopeValue, string scopeType, string tableName, string controlName, string tableFilter, int? parentID = null)
        {
            dynamic requestData = new ExpandoObject();
            requestData.Table = tableName;
            requestData.TableFilter = tableFilter;
            requestData.ScopeName = scopeType;
            requestData.ScopeValue = scopeValue;
            requestData.Content = controlName;

            // ParentId is added only when a parent is given, and the route below switches on the
            // same test. So "listitems" never receives a ParentId.
            if (parentID.HasValue)
                requestData.ParentId = parentID.Value;

            string functionRoute = parentID == null ? "minidatabase/listitems" : "minidatabase/childitems";

            // With string as T, the raw response body is returned without JSON parsing.
            return await PostToApiClient<string, object>(requestData, functionRoute);
        }

        public static async Task<AddOwnClausesResponseViewModel> AddOwnClausesToDocument(AddOwnClausesRequestViewModel request)
        {
            string functionRoute = "bimcoclauses/AddOwnClauses";
            return await PostToApiClient<AddOwnClausesResponseViewModel, AddOwnClausesRequestViewModel>(request, functionRoute);
        }

        public static async Task<RiderClausesConfirmPresenseResponse> ConfirmOwnClausesInDocument(ClientFile request)
        {
            string functionRoute = "bimcoclauses/ConfirmOwnClauses";
            return await PostToApiClient<RiderClausesConfirmPresenseResponse, ClientFile>(request, functionRoute);
        }

        public static async Task<RiderClausesRemoveResponse> RemoveOwnClausesInDocument(ClientFile request)
        {
            string functionRoute = "bimcoclauses/RemoveOwnClauses";
            return await PostToApiClient<RiderClausesRemoveResponse, ClientFile>(request, functionRoute);
        }

        public static async Task<RiderClausesAcceptRevisionsResponse> AcceptOwnClauseRevisions(ClientFile request)
        {
            string functionRoute = "bimcoclauses/AcceptOwnClauseRevisions";
            return await PostToApiClient<RiderClausesAcceptRevisionsResponse, ClientFile>(request, functionRoute);
        }

        /// <summary>
        /// This uses its own HttpClient with no bearer header, so it can run before sign-in. The
        /// default of 5 gives new TimeSpan(0, 0, 5). Any failure, a timeout included, returns null.
        /// </summary>
        public static async Task<ApplicationState> GetApplicationState(int timeoutInSeconds = 5)
        {
            try
            {
                var handler = new HttpClientHandler();
                using (var client = new HttpClient(handler) { Timeout = new TimeSpan(0, 0, timeoutInSeconds), BaseAddress = new Uri(apiBaseAddress) })
                {
                    // With ConfigureAwait(false), the code after this await does not resume on the
                    // captured UI context.
                    var jsonContent = await client.GetStringAsync("addin/applicationstate").ConfigureAwait(continueOnCapturedContext: false);

                    ApplicationState resp = JsonConvert.DeserializeObject<ApplicationState>(jsonContent);

                    return resp;
                }
            }
            catch (Exception ex)
            {
                GlobalFunctions.WriteApplicationLog("Unable to optain application state information from the SmartCon endpoint. Error message: " + ex.Message);
                return null;
            }
        }

        public static async Task<UserState> GetUserState()
        {
            return await GetFromApiClient<UserState>("addin/userState");
        }

        public static async Task<DocumentState> GetDocumentState(string documentKey)
        {
            // The key is per document and user, with a five-minute absolute expiry.
            string cacheKey = "DcoumentState_" + documentKey + "_" + Globals.ThisAddIn.CurrentUserState?.Identity?.PrincipalName;

            if (!MemoryCache.Default.Contains(cacheKey))
            {
                DocumentState ds = await PostToApiClient<DocumentState, StringObject>(new StringObject { Identifier = documentKey }, "csg/documentState");

                // A null result, which is also what any failed call returns, is replaced by a
                // state that allows no action. That fallback is not cached, so the next call asks
                // the service again.
                if (ds == null)
                {
                    return new DocumentState();
                }

                // MemoryCache.Add keeps an existing entry. If two callers miss at once, both post,
                // and the first value stored wins.
                MemoryCache.Default.Add(cacheKey, ds, DateTime.Now.AddMinutes(5));
            }

            return MemoryCache.Default[cacheKey] as DocumentState;
        }

        public static async Task<List<ConsentItem>> GetConsentItems()
        {
            return await GetFromApiClient<List<ConsentItem>>("addin/GetConsentItems");
        }

        public static async Task<DocumentHistoryListViewModel> GetDocumentHistory(DateTime startDate, DateTime endDate)
        {
            // Only the date part is sent, as two path segments; the time of day is dropped.
            string dateRange = startDate.ToString("yyyy-MM-dd") + "/" + endDate.ToString("yyyy-MM-dd");

            return await GetFromApiClient<DocumentHistoryListViewModel>("print/documentHistory/" + dateRange);
        }

        public static async Task<string> DownloadDocumentContent(long printRequestId, string documentKey)
        {
            return await GetFromApiClient<string>(string.Format("print/downloadDocument/{0}/{1}", printRequestId, documentKey));
        }

        public static async Task<object> GiveConsent(ConsentItem consentItem)
        {
            return await PostToApiClient<object, ConsentItem>(consentItem, "addin/GiveConsent");
        }

        public static async Task<ClientPrintRequestInitializeResponse> InitializePrintRequest(ClientDocument request)
        {
            return await PostToApiClient<ClientPrintRequestInitializeResponse, ClientDocument>(request, "print/InitializePrintRequest");
        }

        public static async Task<BaseResponseModel> SubmitPrintRequest(ClientPrintRequest request)
        {
            return await PostToApiClient<BaseResponseModel, ClientPrintRequest>(request, "print/SubmitPrintRequest");
        }

        public static async Task<BaseResponseModel> StorePlatformUsage()
        {
            // This is the file version of the add-in assembly on disk, read from its Location.
            string addinVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            return await PostToApiClient<BaseResponseModel, UserPlatformUsage>(new UserPlatformUsage { Version = addinVersion, PlatformName = Environment.OSVersion.VersionString, OfficeName = Globals.ThisAddIn.Application.Version }, "identity/storePlatformStatistics");
        }

        public static async Task<DocumentCompareResponse> CompareDocuments(DocumentCompareRequest request)
        {
            return await PostToApiClient<DocumentCompareResponse, DocumentCompareRequest>(request, "csg/compareDocuments");
        }

        public static async Task<RevisionSetAuthorResponse> SetRevisionsAuthor(RevisionSetAuthorRequest request)
        {
            return await PostToApiClient<RevisionSetAuthorResponse, RevisionSetAuthorRequest>(request, "csg/setRevisionsAuthor");
        }

        public static async Task<DocumentReplaceContentResponse> ReplaceDocumentContent(DocumentReplaceContentRequest request)
        {
            return await PostToApiClient<DocumentReplaceContentResponse, DocumentReplaceContentRequest>(request, "csg/replaceDocumentContentFromTrigger");
        }

        public static async Task<RevisionResolveAuthorListResponse> ResolveRevisionAuthorList(RevisionResolveAuthorListRequest request)
        {
            return await PostToApiClient<RevisionResolveAuthorListResponse, RevisionResolveAuthorListRequest>(request, "csg/resolveRevisionAuthorList");
        }

        public static async Task<UserHelpResponse> GetUserHelp(string helpCode)
        {
            UserHelpRequest request = new UserHelpRequest();
            request.HelpCode = helpCode;

            return await PostToApiClient<UserHelpResponse, UserHelpRequest>(request, "addin/help");
        }

        public static async Task<CustomerStorageFileInformation> GetDocumentStorageInformation(ClientFile request)
        {
            return await PostToApiClient<CustomerStorageFileInformation, ClientFile>(request, "storage/documentStatus");
        }

        public static async Task<BaseResponseModel> CreateStorageFolder(CustomerStorageFolder request)
        {
            return await PostToApiClient<BaseResponseModel, CustomerStorageFolder>(request, "storage/createFolder");
        }

        public static async Task<BaseResponseModel> UpdateStorageFolder(CustomerStorageFolder request)
        {
            return await PostToApiClient<BaseResponseModel, CustomerStorageFolder>(request, "storage/updateFolder");
        }

        public static async Task<BaseResponseModel> DeleteStorageFolder(BaseRequest request)
        {
            return await PostToApiClient<BaseResponseModel, BaseRequest>(request, "storage/deleteFolder");
        }

        public static async Task<CustomerStorageFileSaveResponse> SaveStorageFile(CustomerStorageFileSaveRequest request)
        {
            return await PostToApiClient<CustomerStorageFileSaveResponse, CustomerStorageFileSaveRequest>(request, "storage/savefile");
        }

        public static async Task<List<CustomerStorageFolder>> GetFolderList()
        {
            // On a failed call the list is null, and so is the result. True sorts after false,
            // so descending on IsSystem puts system folders first, then names ascending.
            return (await GetFromApiClient<List<CustomerStorageFolder>>("storage/folderList"))?.OrderByDescending(x => x.IsSystem).ThenBy(x => x.Name).ToList();
        }

        public static async Task<List<CustomerStorageFile>> GetFileList(Int64 folderId)
        {
            return await GetFromApiClient<List<CustomerStorageFile>>(String.Format("storage/fileList/{0}", folderId));
        }

        public static async Task<List<CustomerStorageFile>> GetMyFiles()
        {
            return await GetFromApiClient<List<CustomerStorageFile>>("storage/myFileList");
        }

        public static async Task<CustomerStorageFile> GetFile(Int64 fileId)
        {
            return await GetFromApiClient<CustomerStorageFile>(String.Format("storage/file/{0}", fileId));
        }

        public static async Task<BaseResponseModel> DeleteVersion(BaseRequest request)
        {
            return await PostToApiClient<BaseResponseModel, BaseRequest>(request, "storage/deleteVersion");
        }

        public static async Task<CustomerStorageFile> GetFileFromDocumentKey(StringObject request)
        {
            return await PostToApiClient<CustomerStorageFile, StringObject>(request, "storage/fileFromDocumentKey");
        }

        public static async Task<CustomerStorageFileDownloadResponse> GetFileVersionContent(Int64 fileId)
        {
            return await GetFromApiClient<CustomerStorageFileDownloadResponse>(String.Format("storage/fileVersionContent/{0}", fileId));
        }

        public static async Task<BaseResponseModel> LockVersion(BaseRequest request)
        {
            return await PostToApiClient<BaseResponseModel, BaseRequest>(request, "storage/lockVersion");
        }

        public static async Task<BaseResponseModel> UnlockVersion(BaseRequest request)
        {
            return await PostToApiClient<BaseResponseModel, BaseRequest>(request, "storage/unlockVersion");
        }

        public static async Task<BaseResponseModel> UpdateFile(CustomerStorageFileUpdateRequest request)
        {
            return await PostToApiClient<BaseResponseModel, CustomerStorageFileUpdateRequest>(request, "storage/updateFile");
        }

        public static async Task<List<CustomerStorageFolderPermissionTarget>> GetFolderPermissionTargets()
        {
            return await GetFromApiClient<List<CustomerStorageFolderPermissionTarget>>("storage/folderPermissionTargetList");
        }

        public static async Task<CustomerStorageFileVersionPromoteResponse> PromoteVersion(CustomerStorageFileVersionPromoteRequest request)
        {
            return await PostToApiClient<CustomerStorageFileVersionPromoteResponse, CustomerStorageFileVersionPromoteRequest>(request, "storage/promoteVersion");
        }

        public static async Task<BaseResponseModel> AllowVersionTracking(StringObject request)
        {
            return await PostToApiClient<BaseResponseModel, StringObject>(request, "storage/allowTracking");
        }

        internal static async Task<T> GetFromApiClient<T>(string functionRoute, bool ignoreAccessToken = false)
        {
            try
            {
                WebClient wc = await BuildApiClient("", ignoreAccessToken);

                // Convert.ChangeType returns a non-IConvertible value unchanged when its type
                // already matches the target. That is what lets a byte[] pass through here.
                if (typeof(T) == typeof(byte[]))
                {
                    //Let's download binary content as a byte array
                    return (T)Convert.ChangeType(wc.DownloadData(functionRoute), typeof(T));
                }
                else
                {
                    //Let's return the default string-based response
                    return JsonConvert.DeserializeObject<T>(wc.DownloadString(functionRoute));
                }
            }
            catch (Exception)
            {
                // Exceptions are not logged here. Reference types come back null and bool comes
                // back false.
                return default(T);
            }
        }

        internal static async Task<T> PostToApiClient<T, X>(X postData, string functionRoute, string baseAddress = "", bool ignoreAccessToken = false)
        {
            Type typ = typeof(T);

            try
            {
                WebClient wc = await BuildApiClient(baseAddress, ignoreAccessToken);

                string stringContent = JsonConvert.SerializeObject(postData);

                // UploadString sends a POST. The JSON Content-Type header comes from
                // BuildApiClient.
                string resp = wc.UploadString(functionRoute, stringContent);

                // For string results the raw body is returned as is. ChangeType on a string to
                // string yields the same instance.
                if (typ == typeof(string))
                {
                    //Let's return the default string-based response
                    return (T)Convert.ChangeType(resp, typeof(T));
                }
                else
                {
                    return JsonConvert.DeserializeObject<T>(resp);
                }
            }
            catch (Exception ex)
            {
                // Only this response type carries the exception message back, with Success set to
                // false. Every other type gets default(T).
                if (typ == typeof(FinalizeDocumentResponseModel))
                {
                    return (T)Convert.ChangeType(new FinalizeDocumentResponseModel { Success = false, Message = ex.Message }, typeof(T));
                }
                else
                {
                    return default(T);
                }
            }
        }

        private static async Task<WebClient> BuildApiClient(string baseAddress = "", bool ignoreAccessToken = false)
        {
            // A new WebClient per call keeps headers from accumulating across requests.
            WebClient wc = new WebClient();
            wc.Encoding = Encoding.UTF8;

            wc.BaseAddress = apiBaseAddress;

            // A null or empty override keeps the configured service address.
            if (!String.IsNullOrEmpty(baseAddress))
            {
                //A custom override has been provided
                wc.BaseAddress = baseAddress;
            }

            // Content-Type is set on every client, including those used only for GET downloads.
            wc.Headers.Add(HttpRequestHeader.ContentType, "application/json");

            // Only GetSaaSToken passes ignoreAccessToken as true. It must, because GetAccessToken
            // calls GetSaaSToken, which posts through this builder. Requiring a token there would
            // recurse back into GetAccessToken on every cache miss.
            if (!ignoreAccessToken)
            {
                //let's inject the authentication token unless explicitly told otherwise
                string accessToken = await GetAccessToken();

                wc.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + accessToken);
            }

            return wc;
        }

        private static async Task<string> GetAccessToken()
        {
            string authorityToBeUsed = Globals.ThisAddIn.ClientState.MultiTenant ? authorityMultiTenant : authority;

            // The token is cached with a fixed ten-minute absolute expiry, not the token's own
            // lifetime. If acquisition throws, nothing is cached and the exception reaches the
            // wrapper, which swallows it. A null SaaS response or a null token throws here too,
            // because the code reads .AccessToken and .Length.
            if (!MemoryCache.Default.Contains(accessTokenCacheKey))
            {
                //cache does not contain an item for the given key. Therefore, we need to obtain an access token

                string accessToken = String.Empty;

                if (Globals.ThisAddIn.EnvironmentIsSaas)
                {
                    accessToken = (await GetSaaSToken()).AccessToken;
                }
                else
                {
                    GlobalFunctions.WriteApplicationLog("Token handling for distributed addin: Trying to obtain access token from selected authority: " + authorityToBeUsed);

                    var authContext = new AuthenticationContext(authorityToBeUsed, new FileTokenCache());
                    // Silent acquisition never prompts. It only succeeds if LoginUser has already
                    // filled the file token cache for the same authority, and it throws otherwise.
                    accessToken = AsyncHelper.RunSync(() => authContext.AcquireTokenSilentAsync(appResourceId, clientId)).AccessToken;
                }

                GlobalFunctions.WriteApplicationLog(String.Format("Token handling: Length of token obtained: {0}", accessToken.Length));
                MemoryCache.Default.Add(accessTokenCacheKey, accessToken, DateTimeOffset.Now.AddMinutes(10));
            }

            return MemoryCache.Default[accessTokenCacheKey] as string;
        }

        private static async Task<GetSaaSTokenResponse> GetSaaSToken()
        {
            string userLogonName = Environment.UserName;

            // A non-empty machine-level variable replaces the Windows logon name as the user name
            // sent.
            string userPrincipalName = Environment.GetEnvironmentVariable("SmartConSaaSUserPrincipalName", EnvironmentVariableTarget.Machine);
            if (!String.IsNullOrEmpty(userPrincipalName))
            {
                userLogonName = userPrincipalName;
            }

            // Both values are read at machine level, so user-level variables of the same name are
            // ignored.
            string environmentMachineSecret = Environment.GetEnvironmentVariable("SmartConSaaSPassword", EnvironmentVariableTarget.Machine);
            string environmentMachineName = Environment.MachineName;

            // ignoreAccessToken must stay true here (see BuildApiClient). A failed call returns
            // null.
            return await PostToApiClient<GetSaaSTokenResponse, GetSaaSTokenRequest>(new GetSaaSTokenRequest { UserLogonName = userLogonName, EnvironmentMachineName = environmentMachineName, EnvironmentMachineSecret = environmentMachineSecret }, "identity/getSaasAccessToken", ignoreAccessToken: true);
        }
    }
}
