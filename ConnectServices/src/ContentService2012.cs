/*
 * Serves the 2012 client content contract by forwarding each call to the content, user-data,
 * statistics and configuration layers, translating between contract types and core types. A
 * request runs from the contract type to a version-neutral currency type through
 * DataMemberTranslator, then to a core type through Convert, and the result takes the reverse
 * path. Calls that change managed locations or the display name only act when OperationContext
 * reports a local request, and remote callers see only network-visible locations. Several members
 * build on each other: GetStatistics filters GetStatisticsByFolderId, and GetVDriveConfiguration
 * reuses GetManagedLocations and GetBasicSearchProperties.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using Connect.Service.Contracts;
using Currency = Connect.Service.Contracts.Currency;
using Connect.Service.Contracts.Information;
using Connect.Content;
using Connect.Users;
using Connect.Utilities;
using C = Connect.Content;
using Connect.Logging;
using Connect.Exceptions;
using Connect.Shared.ResourcesAndLocale;
using Connect.MetaStore;
using Connect.FileStore;
using CR2012 = Connect.Service.Contracts.R2012;
using CR2013 = Connect.Service.Contracts.R2013;

namespace Connect.Services
{
    /// <summary>
    /// Implementation of the Content Service interface.
    /// </summary>
    public class ContentService2012 : CR2012.IClientContentContract
    {
        /// <summary>
        /// Names of the four statistics this class appends itself in GetStatisticsByFolderId;
        /// GetStatistics also uses them in its allow-list, so changing a value changes which stat a
        /// 2012 client receives.
        /// </summary>
        protected static readonly string USER_COUNT_STAT_NAME = "ContentExplorer.ServerInfo.UserCount";
        protected static readonly string INSTANCE_ID_STAT_NAME = "ContentExplorer.ServerInfo.DatabaseInstanceID";
        protected static readonly string SERVER_MODE_STAT_NAME = "ContentExplorer.ServerInfo.ServerMode";
        protected static readonly string UPTIME_STAT_NAME = "ContentExplorer.ServerInfo.Uptime";

        /// <summary>
        /// Content Service constructor. 
        /// </summary>
        public ContentService2012()
        {
        }

        /// <summary>
        /// Handle any un-recognized message exceptions specially
        /// </summary>
        /// <param name="msg">Message</param>
        public void UnrecognizedMessageHandler(Message msg)
        {
            // The last slash splits the action into its namespace part and its operation segment;
            // Substring(loc) keeps the slash, so an action ending in "/Search" yields "/Search".
            int loc = msg.Headers.Action.LastIndexOf("/");
            bool isWrongCollection = msg.Headers.Action.StartsWith("http://Autodesk/DataManagement/ContentExplorer/2012/");

            // An action under the expected 2012 namespace reaches the wrong operation, so only the
            // operation segment is reported with S137; any other action reports its own namespace
            // with S136 together with the expected 2012 namespace.
            if (isWrongCollection)
            {
                throw new IndexingServiceException(IndexingServiceError.S137, msg.Headers.Action.Substring(loc));
            }

            throw new IndexingServiceException(IndexingServiceError.S136, msg.Headers.Action.Substring(0, loc), "http://Autodesk/DataManagement/ContentExplorer/2012/");
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void Manage(string path, string description, string mappeddrive)
        {
            // Only local callers may add a managed location; a remote call returns without error
            // and without changing anything.
            if (OperationContext.IsLocalRequest)
            {
                ContentManager.Instance.Manage(path, description, mappeddrive);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void UnManage(CR2012.ManagedLocation deleted)
        {
            if (OperationContext.IsLocalRequest)
            {
                // Only LocalPath of the passed location is used, and remote calls are ignored
                // without error.
                ContentManager.Instance.Unmanage(deleted.LocalPath);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void Update(string path, CR2012.ManagedLocation edited)
        {
            // Starts from the network path carried in the edited location; it is replaced below
            // only when the key path is a UNC path.
            string edited_networkpath = edited.NetworkPath;

            if (OperationContext.IsLocalRequest)
            {
                // A UNC key path is converted to the local folder it refers to, and the UNC path
                // itself becomes the stored network path, so ContentManager receives a local key
                // and the share path as the network path.
                if (path.StartsWith(@"\\"))
                {
                    string localpath = string.Empty;

                    try
                    {
                        localpath = IOUtils.UNCPathtoLocalPath(path);
                    }
                    catch (Exception ex)
                    {
                        // Any conversion failure is rethrown as S101 with the original exception
                        // inside and the rejected path as argument.
                        throw new IndexingServiceException(IndexingServiceError.S101, ex, path);
                    }

                    // A result that still begins with two backslashes means the share did not
                    // resolve to a local folder, which is reported as S101 as well.
                    if (!localpath.StartsWith(@"\\"))
                    {
                        edited_networkpath = path;
                        path = localpath;
                    }
                    else
                    {
                        throw new IndexingServiceException(IndexingServiceError.S101, path);
                    }
                }

                // Description and mapping come from the edited location unchanged; only the path
                // pair may have been rewritten above.
                ContentManager.Instance.Update(path, edited_networkpath, edited.Description, edited.Mapping);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        [MethodGovernor]
        public CR2012.SearchResults Search(CR2012.Query query)
        {
            // Search and BackgroundSearch share DoSearch and return the same results; they differ
            // only in the MethodGovernor attribute on Search.
            return DoSearch(query);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.SearchResults BackgroundSearch(CR2012.Query query)
        {
            return DoSearch(query);
        }

        /// <summary>
        /// Actual search implementation
        /// </summary>
        /// <param name="query">the service model contract</param>
        /// <returns>Search Results</returns>
        private CR2012.SearchResults DoSearch(CR2012.Query query)
        {
            // Two-step conversion: the contract query becomes the currency query, which Convert
            // turns into the core SearchParameter.
            Currency.Query currency = DataMemberTranslator<CR2012.Query>.Instance().ToCurrency<Currency.Query>(query);
            SearchParameter coreQuery = Convert.ServiceToCoreQuery(currency);
            // Assignment replaces any filters the conversion set, limiting results to the classes
            // named by this filter; the 2013 Search sets no such filter.
            coreQuery.PredefinedFilters = new string[] { "SUPPORTED2012CLASSESANDSUBCLASSES" };
            SearchResult coreResults = ContentManager.Instance.Search(coreQuery);
            // The core result is converted to currency form and then translated to the 2012
            // contract shape.
            return DataMemberTranslator<CR2012.SearchResults>.Instance().ToService<CR2012.SearchResults>(Convert.CoreResultsToServiceResults(coreResults));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.ManagedLocation[] GetManagedLocations()
        {
            Location[] result = ContentManager.Instance.GetManagedLocations();

            // Remote callers only see locations flagged NetworkVisible; local callers get every
            // managed location.
            if (!OperationContext.IsLocalRequest)
            {
                result = (from l in result where l.NetworkVisible select l).ToArray();
            }

            return DataMemberTranslator<CR2012.ManagedLocation>.Instance().ToServiceArray<CR2012.ManagedLocation>(Convert.CoreToServiceManagedLocation(result).ToArray());
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>  
        public Guid IsManagedFolder(string path)
        {
            // Leading whitespace is ignored when detecting a UNC path, but the untrimmed path is
            // the one passed on for conversion.
            if (path.Trim().StartsWith(@"\\"))
            {
                path = Locations.GetLocalPathFromNetworkPath(path);
            }

            // The lookup key is the path of the network location associated with the local path,
            // not the local path itself.
            C.Object obj = C.Objects.GetObjectByPath(Locations.GetAssociatedNetworkPath(path).Path);

            // Guid.Empty covers both no object at that path and an object that is not of type
            // CObject.
            if (obj != null && obj.ObjectType == C.ObjectType.CObject)
            {
                return obj.Id;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>        
        public Guid IsManagedFile(string fullPath)
        {
            // The service path is converted to core form first; only File objects return their id,
            // anything else gives Guid.Empty.
            C.Object obj = C.Objects.GetObjectByPath(Convert.ServiceToCorePath(fullPath));

            if (obj != null && obj.ObjectType == C.ObjectType.File)
            {
                return obj.Id;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public int GetQueuedObjectJobCount()
        {
            return C.Objects.GetQueuedObjectJobCount();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.Folder[] GetRootFolders()
        {
            C.Object[] folders = ContentManager.Instance.GetRootFolders();

            // Root folders are converted to folder contracts and then translated to the 2012
            // shape.
            return DataMemberTranslator<CR2012.Folder>.Instance().ToServiceArray<CR2012.Folder>(Convert.CoreToFolders(folders).ToArray());
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.Folder[] GetChildFolders(CR2012.Folder f)
        {
            // Only the Path of the passed folder is used to find its children.
            C.Object[] children = ContentManager.Instance.GetChildFolders(Convert.ServiceToCorePath(f.Path));
            return DataMemberTranslator<CR2012.Folder>.Instance().ToServiceArray<CR2012.Folder>(Convert.CoreToFolders(children).ToArray());
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public string GetUserData(string userName, string key)
        {
            // User name and key go straight to UserData; the user-data calls apply no
            // local-request check.
            return UserData.GetUserData(userName, key);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void SetUserData(string userName, string key, string userData)
        {
            UserData.SetUserData(userName, key, userData);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void DeleteUserData(string userName, string key)
        {
            UserData.DeleteUserData(userName, key);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.EntityClass[] GetSupportedEntityClasses()
        {
            // The list is fixed at three classes: folders, files and file elements, and only file
            // elements carry a property provider and the supported 2012 subclass list.
            List<CR2012.EntityClass> classlist = new List<CR2012.EntityClass>()
            {
                new CR2012.EntityClass() 
                { //Folders
                    EntityClassName = CR2012.EntityClassConversionConstants.CLASSNAME_FOLDER 
                },
                new CR2012.EntityClass() 
                { //Files 
                    EntityClassName = CR2012.EntityClassConversionConstants.CLASSNAME_FILE 
                },
                new CR2012.EntityClass() 
                { //File Elements
                    EntityClassName = CR2012.EntityClassConversionConstants.CLASSNAME_FILEELEMENT,
                    PropertyProvider = Providers.ACAD_PROPERTY_PROVIDER_ID,
                    SubClasses = CR2012.EntityClassConversionConstants.Supported2012FileElementSubClasses
                }
            };

            return classlist.ToArray();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary> 
        public CR2012.Statistic[] GetStatistics()
        {
            // Starts from the full statistics for Guid.Empty and then keeps only the names listed
            // below.
            CR2012.Statistic[] stats = GetStatisticsByFolderId(Guid.Empty).StatisticsList;

            // Only include specific stats to keep backwards compatability
            if (stats != null && 0 < stats.Length)
            {
                List<string> restrictedStats = new List<string>();
                restrictedStats.Add(USER_COUNT_STAT_NAME);
                restrictedStats.Add(INSTANCE_ID_STAT_NAME);
                restrictedStats.Add(SERVER_MODE_STAT_NAME);
                restrictedStats.Add(UPTIME_STAT_NAME);
                restrictedStats.Add(Statistics.FILE_COUNT_STAT_NAME);
                restrictedStats.Add(Statistics.FOLDER_COUNT_STAT_NAME);
                restrictedStats.Add(Statistics.ROOT_FOLDER_COUNT_STAT_NAME);
                restrictedStats.Add(Statistics.INDEX_OBJECT_ERROR_COUNT_STAT_NAME);

                List<CR2012.Statistic> trimedStats = new List<CR2012.Statistic>();

                foreach (CR2012.Statistic contract in stats)
                {
                    // Names match case-insensitively, and matching stats keep their original
                    // order.
                    if (restrictedStats.Contains(contract.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        trimedStats.Add(contract);
                    }
                }

                stats = trimedStats.ToArray();
            }

            // A null or empty list is returned untouched.
            return stats;
        }

        /// <summary>
        /// Resolves a local folder path to its object id and delegates to GetStatisticsByFolderId.
        /// </summary>
        public CR2012.Statistics GetStatisticsByFolderLocalPath(string localFolderPath)
        {
            Guid folderId = Guid.Empty;
            // A null or empty path keeps Guid.Empty, giving the same statistics GetStatistics
            // starts from.
            if (!string.IsNullOrEmpty(localFolderPath))
            {
                C.Object folder = C.Objects.GetObjectByPath(localFolderPath);

                // Folder requested probably doesn't exist, or isn't in the content service
                if (null == folder)
                {
                    // An unknown path returns null instead of a Statistics object, so callers must
                    // check for null.
                    return null;
                }

                folderId = folder.Id;
            }

            return GetStatisticsByFolderId(folderId);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.Statistics GetStatisticsByFolderId(Guid folderId)
        {
            // Core statistics for the folder id, with 0 passed as the second argument.
            ServerStatistics stats = ContentManager.Instance.GetStatistics(folderId, 0);

            // Get Current Statistics
            List<CR2012.Statistic> contracts = new List<CR2012.Statistic>(DataMemberTranslator<CR2012.Statistic>.Instance().ToServiceArray<CR2012.Statistic>(Convert.CoreToStatistics(stats.StatisticsList.ToArray())));
            // Server-level stats are appended after the converted core stats, so they come last in
            // the list.
            contracts.Add(new CR2012.Statistic(USER_COUNT_STAT_NAME, UserData.GetUserCount()));
            contracts.Add(new CR2012.Statistic(INSTANCE_ID_STAT_NAME, MetaStorage.Instance.InstanceID));

            // Server mode is always reported as Write.
            contracts.Add(new CR2012.Statistic(SERVER_MODE_STAT_NAME, CR2012.ServiceAccess.Write.ToString()));

            // Uptime is whole minutes since the process started; the int cast truncates, so 90.7
            // minutes becomes 90.
            contracts.Add(new CR2012.Statistic(UPTIME_STAT_NAME, (int)DateTime.Now.Subtract(System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalMinutes));

            // Translate Query Jobs
            CR2012.SearchResults queuedJobs = DataMemberTranslator<CR2012.SearchResults>.Instance().ToService<CR2012.SearchResults>(Convert.CoreResultsToServiceResults(stats.CoreQueuedJobsSearchResults));

            // Translate Current Job
            CR2012.CurrentProcessingEntity currentJob = DataMemberTranslator<CR2012.CurrentProcessingEntity>.Instance().ToService<CR2012.CurrentProcessingEntity>(Convert.CoreCurrentJobDataToServiceCurrentProcessingEntity(stats.CurrentJobData));

            // Create and Return Container
            return new CR2012.Statistics(contracts.ToArray(), queuedJobs, currentJob, stats.FolderFound);
        }

        /// <summary>
        /// Provides a list of the basic search properties.
        /// </summary>
        /// <returns>The property definition ids of the basic search properties</returns>
        public string[] GetBasicSearchProperties()
        {
            List<string> result = new List<string>();

            // Order follows the configuration section; an empty section yields an empty array.
            foreach (BasicSearchPropertyElement bsp in ContentConfig.Instance.BasicSearchProperties)
            {
                result.Add(bsp.PropertyDefId);
            }

            return result.ToArray();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public bool Ping()
        {
            // Always true; it only confirms that the service answered.
            return true;
        }
        
        public Stream GetImageByUri(string path)
        {
            Uri u = new Uri(path, UriKind.RelativeOrAbsolute);
            String absPath = u.AbsolutePath;

            // Path.GetFullPath resolves relative segments and relative paths against the current
            // directory, so a path such as "..\x.png" is compared in its final form.
            string fullPath = Path.GetFullPath(path);

            // Any path outside the image store root is refused with UnauthorizedAccessException
            // before a file is opened.
            if (!IsInImageStore(fullPath))
            {
                throw new UnauthorizedAccessException();
            }

            // Opened read-only with read sharing; the returned stream is left open for the caller
            // to close.
            return new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <summary>
        /// Determines whether a full path lies inside the image store folder.
        /// </summary>
        /// <param name="fullPath">Fully qualified path</param>
        /// <returns>true if the path is inside the image store folder</returns>
        private static bool IsInImageStore(string fullPath)
        {
            // The client-visible image store path is the root; a null or empty setting falls back
            // to the current directory.
            string root = ImageStore.GetClientVisableImageStorePath();
            root = Path.GetFullPath(string.IsNullOrEmpty(root) ? Directory.GetCurrentDirectory() : root);

            // The trailing separator makes the prefix test match whole folder names, so a root of
            // "C:\images" does not accept "C:\images2\a.png".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }

            // Case-insensitive prefix test on the already resolved path.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.VDrive GetVDriveConfiguration()
        {
            // Assembles the drive description from the content source, configuration and the
            // methods above; ManageLocations follows the same local or remote filtering as
            // GetManagedLocations.
            ContentSource source = ContentSource.Get();

            return new CR2012.VDrive
            {
                Name = source.Name,
                Access = CR2012.ServiceAccess.Write,
                MachineName = Environment.MachineName,
                FileExtensions = Objects.GetEnabledExtensions(),
                LogFilePath = Logger.FilePath,
                ManageLocations = GetManagedLocations(),
                BasicSearchProperties = GetBasicSearchProperties(),
                ImageStoreLocation = ImageStore.GetClientVisableImageStorePath()
            };
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void SetVDriveDisplayName(string name)
        {
            if (OperationContext.IsLocalRequest)
            {
                // Only local callers can rename the source; remote calls are ignored.
                ContentSource.SetName(name);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2012.ServiceAccess GetVDriveAccess()
        {
            // Always Write, matching the access reported in statistics and configuration.
            return CR2012.ServiceAccess.Write;
        }
    }
}
