/*
 * Serves the 2013 client content contract on top of the 2012 implementation, redeclaring many
 * members with new so the 2013 interface gets 2013 contract types while calls through the 2012
 * contract still reach the base versions. Requests take the same translation path: contract to
 * currency through DataMemberTranslator, currency to core through Convert, and back. Compared with
 * the 2012 versions, searches set no predefined class filter, the managed folder lookup uses the
 * given path directly, statistics get no server-mode entry, and entity classes come from core
 * rather than a fixed list. It adds string-keyed managed-location methods and file type extraction
 * settings read and written through the core EntityClass.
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
    /// Implementation of the Content Service 2013 interface.
    /// </summary>
    public class ContentService2013 : ContentService2012, Connect.Service.Contracts.R2013.IClientContentContract
    {
        /// <summary>
        /// These hide the base fields with identical values; methods in this class read these while
        /// base methods read the base ones, so both sets must change together.
        /// </summary>
        protected static readonly new string USER_COUNT_STAT_NAME = "ContentExplorer.ServerInfo.UserCount";
        protected static readonly new string INSTANCE_ID_STAT_NAME = "ContentExplorer.ServerInfo.DatabaseInstanceID";
        protected static readonly new string SERVER_MODE_STAT_NAME = "ContentExplorer.ServerInfo.ServerMode";
        protected static readonly new string UPTIME_STAT_NAME = "ContentExplorer.ServerInfo.Uptime";
        
        /// <summary>
        /// Handle any un-recognized message exceptions specially
        /// </summary>
        /// <param name="msg">Message</param>
        public new void UnrecognizedMessageHandler(Message msg)
        {
            // Same split as the base handler but checked against the 2013 namespace: an action
            // under it reports S137 with the trailing "/operation" segment, any other reports S136
            // with its own namespace and the expected 2013 namespace.
            int loc = msg.Headers.Action.LastIndexOf("/");
            bool isWrongCollection = msg.Headers.Action.StartsWith("http://Autodesk/ContentService/2013/");

            if (isWrongCollection)
            {
                throw new IndexingServiceException(IndexingServiceError.S137, msg.Headers.Action.Substring(loc));
            }

            throw new IndexingServiceException(IndexingServiceError.S136, msg.Headers.Action.Substring(0, loc), "http://Autodesk/ContentService/2013/");
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void SetManagedLocation(string path, string description, string mappeddrive)
        {
            // As with Manage in the base class, remote calls are ignored without error.
            if (OperationContext.IsLocalRequest)
            {
                ContentManager.Instance.Manage(path, description, mappeddrive);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void DeleteManagedLocation(string path)
        {
            if (OperationContext.IsLocalRequest)
            {
                // Takes the path directly instead of a ManagedLocation, and only for local
                // callers.
                ContentManager.Instance.Unmanage(path);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void UpdateManagedLocation(string path, string networkpath, string description, string mappeddrive)
        {
            if (OperationContext.IsLocalRequest)
            {
                // A UNC path is swapped for its local path and becomes the network path,
                // overriding the networkpath argument; a non-UNC path keeps the caller's
                // networkpath.
                if (path.StartsWith(@"\\"))
                {
                    string localpath = string.Empty;

                    try
                    {
                        localpath = IOUtils.UNCPathtoLocalPath(path);
                    }
                    catch (Exception ex)
                    {
                        // Conversion failures, and results that remain UNC paths, both surface as
                        // S101 with the path.
                        throw new IndexingServiceException(IndexingServiceError.S101, ex, path);
                    }

                    if (!localpath.StartsWith(@"\\"))
                    {
                        networkpath = path;
                        path = localpath;
                    }
                    else
                    {
                        throw new IndexingServiceException(IndexingServiceError.S101, path);
                    }
                }

                // ContentManager receives the local path, the network path and the caller's
                // description and mapping.
                ContentManager.Instance.Update(path, networkpath, description, mappeddrive);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        [MethodGovernor]
        public new CR2013.SearchResults Search(CR2013.Query query)
        {
            // Unlike the 2012 search, no predefined filter is set, so results are whatever the
            // converted query selects.
            Currency.Query currency = DataMemberTranslator<CR2013.Query>.Instance().ToCurrency<Currency.Query>(query);
            SearchParameter coreQuery = Convert.ServiceToCoreQuery(currency);
            SearchResult coreResults = ContentManager.Instance.Search(coreQuery);
            return DataMemberTranslator<CR2013.SearchResults>.Instance().ToService<CR2013.SearchResults>(Convert.CoreResultsToServiceResults(coreResults));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.SearchResults InternalSearch(CR2013.Query query)
        {
            // Same steps as Search, without the MethodGovernor attribute.
            Currency.Query currency = DataMemberTranslator<CR2013.Query>.Instance().ToCurrency<Currency.Query>(query);
            SearchParameter coreQuery = Convert.ServiceToCoreQuery(currency);
            SearchResult coreResults = ContentManager.Instance.Search(coreQuery);
            return DataMemberTranslator<CR2013.SearchResults>.Instance().ToService<CR2013.SearchResults>(Convert.CoreResultsToServiceResults(coreResults));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public new CR2013.ManagedLocation[] GetManagedLocations()
        {
            Location[] result = ContentManager.Instance.GetManagedLocations();

            // Remote callers only see NetworkVisible locations; this version returns 2013 location
            // contracts.
            if (!OperationContext.IsLocalRequest)
            {
                result = (from l in result where l.NetworkVisible select l).ToArray();
            }

            return DataMemberTranslator<CR2013.ManagedLocation>.Instance().ToServiceArray<CR2013.ManagedLocation>(Convert.CoreToServiceManagedLocation(result).ToArray());
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public Guid GetManagedFolderId(string path)
        {
            // A UNC path is converted to its local path, as in IsManagedFolder.
            if (path.Trim().StartsWith(@"\\"))
            {
                path = Locations.GetLocalPathFromNetworkPath(path);
            }

            // Looks up the local path itself, whereas the 2012 IsManagedFolder looks up the
            // associated network path.
            C.Object obj = C.Objects.GetObjectByPath(path);

            // Guid.Empty covers both no object and an object that is not of type CObject.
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
        public Guid GetManagedFileId(string fullPath)
        {
            // The service path is converted to core form; only File objects yield their id.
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
        public new int GetQueuedObjectJobCount()
        {
            return C.Objects.GetQueuedObjectJobCount();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.Folder[] GetChildFolders(string path)
        {
            // Takes a plain path string instead of a Folder contract.
            C.Object[] children = ContentManager.Instance.GetChildFolders(Convert.ServiceToCorePath(path));
            return DataMemberTranslator<CR2013.Folder>.Instance().ToServiceArray<CR2013.Folder>(Convert.CoreToFolders(children).ToArray());
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public new string GetUserData(string userName, string key)
        {
            // Redeclared so the 2013 interface maps to this class; the call is the same as in the
            // base class.
            return UserData.GetUserData(userName, key);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public new void SetUserData(string userName, string key, string userData)
        {
            UserData.SetUserData(userName, key, userData);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public new void DeleteUserData(string userName, string key)
        {
            UserData.DeleteUserData(userName, key);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.EntityClass[] GetSupportedEntityClasses()
        {
            // Entity classes come from core and are converted, not built from a fixed list as in
            // the 2012 version.
            return DataMemberTranslator<CR2013.EntityClass>.Instance().ToServiceArray<CR2013.EntityClass>(Convert.CoreToEntityClasses(C.EntityClass.GetSupportedEntityClasses()));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary> 
        public new CR2013.Statistic[] GetStatistics()
        {
            // Filters the full statistics that GetStatisticsById returns for Guid.Empty.
            CR2013.Statistic[] stats = GetStatisticsById(Guid.Empty).StatisticsList;

            // Only include specific stats to keep backwards compatability
            if (stats != null && 0 < stats.Length)
            {
                List<string> restrictedStats = new List<string>();
                restrictedStats.Add(USER_COUNT_STAT_NAME);
                restrictedStats.Add(INSTANCE_ID_STAT_NAME);
                // The server-mode name stays on the allow-list, yet GetStatisticsById adds no such
                // stat, so one appears only if the core statistics list contains it.
                restrictedStats.Add(SERVER_MODE_STAT_NAME);
                restrictedStats.Add(UPTIME_STAT_NAME);
                restrictedStats.Add(Statistics.FILE_COUNT_STAT_NAME);
                restrictedStats.Add(Statistics.FOLDER_COUNT_STAT_NAME);
                restrictedStats.Add(Statistics.ROOT_FOLDER_COUNT_STAT_NAME);
                restrictedStats.Add(Statistics.INDEX_OBJECT_ERROR_COUNT_STAT_NAME);

                List<CR2013.Statistic> trimedStats = new List<CR2013.Statistic>();

                foreach (CR2013.Statistic contract in stats)
                {
                    // Case-insensitive match; kept stats stay in their original order.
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
        /// Same resolution as GetStatisticsByFolderLocalPath: an empty path means Guid.Empty, and
        /// an unknown path returns null.
        /// </summary>
        public CR2013.Statistics GetStatisticsByPath(string localFolderPath)

        {
            Guid folderId = Guid.Empty;
            if (!string.IsNullOrEmpty(localFolderPath))
            {
                C.Object folder = C.Objects.GetObjectByPath(localFolderPath);

                // Folder requested probably doesn't exist, or isn't in the content service
                if (null == folder)
                {
                    return null;
                }

                folderId = folder.Id;
            }

            return GetStatisticsById(folderId);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.Statistics GetStatisticsById(Guid folderId)
        {
            ServerStatistics stats = ContentManager.Instance.GetStatistics(folderId, 0);

            // Get Current Statistics
            List<CR2013.Statistic> contracts = new List<CR2013.Statistic>(DataMemberTranslator<CR2013.Statistic>.Instance().ToServiceArray<CR2013.Statistic>(Convert.CoreToStatistics(stats.StatisticsList.ToArray())));
            // Only user count, instance id and uptime are appended here, after the converted core
            // stats.
            contracts.Add(new CR2013.Statistic(USER_COUNT_STAT_NAME, UserData.GetUserCount()));
            contracts.Add(new CR2013.Statistic(INSTANCE_ID_STAT_NAME, MetaStorage.Instance.InstanceID));
            // Whole minutes since process start, truncated by the int cast.
            contracts.Add(new CR2013.Statistic(UPTIME_STAT_NAME, (int)DateTime.Now.Subtract(System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalMinutes));
            
            // Translate Query Jobs
            CR2013.SearchResults queuedJobs = DataMemberTranslator<CR2013.SearchResults>.Instance().ToService<CR2013.SearchResults>(Convert.CoreResultsToServiceResults(stats.CoreQueuedJobsSearchResults));

            // Translate Current Job
            CR2013.CurrentProcessingEntity currentJob = DataMemberTranslator<CR2013.CurrentProcessingEntity>.Instance().ToService<CR2013.CurrentProcessingEntity>(Convert.CoreCurrentJobDataToServiceCurrentProcessingEntity(stats.CurrentJobData));

            // Create and Return Container
            return new CR2013.Statistics(contracts.ToArray(), queuedJobs, currentJob, stats.FolderFound);
        }

        /// <summary>
        /// Provides a list of the basic search properties.
        /// </summary>
        /// <returns>The property definition ids of the basic search properties</returns>
        public new string[] GetBasicSearchProperties()
        {
            List<string> result = new List<string>();

            // Order follows the configuration section.
            foreach (BasicSearchPropertyElement bsp in ContentConfig.Instance.BasicSearchProperties)
            {
                result.Add(bsp.PropertyDefId);
            }

            return result.ToArray();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public new bool Ping()
        {
            // Always true; it only confirms that the service answered.
            return true;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.ContentSource GetConfiguration()
        {
            // Unlike the 2012 VDrive result, no access value is set; GetManagedLocations and
            // GetBasicSearchProperties resolve to this class's members, so locations come back as
            // 2013 contracts.
            ContentSource source = ContentSource.Get();

            return new CR2013.ContentSource
            {
                Name = source.Name,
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
        public void SetContentSourceDisplayName(string name)
        {
            // Only local callers can rename the source; remote calls are ignored.
            if (OperationContext.IsLocalRequest)
            {
                ContentSource.SetName(name);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.FileTypeExtractionSettings[] GetAllFileTypeExtractionSettingsByExtension(string fileExtension)
        {
            // Core settings for the given extension, converted and translated to the 2013 contract
            // array.
            return DataMemberTranslator<CR2013.FileTypeExtractionSettings>.Instance().ToServiceArray<CR2013.FileTypeExtractionSettings>(Convert.CoreToServiceFileTypeExtractionSettingsArray(C.EntityClass.GetAllFileTypeExtractionSettingsByExtension(fileExtension)));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public CR2013.FileTypeExtractionSettings[] GetCurrentFileTypeExtractionSettings()
        {
            // The settings currently in effect, converted the same way.
            return DataMemberTranslator<CR2013.FileTypeExtractionSettings>.Instance().ToServiceArray<CR2013.FileTypeExtractionSettings>(Convert.CoreToServiceFileTypeExtractionSettingsArray(C.EntityClass.GetCurrentFileTypeExtractionSettings()));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void SetFileTypeExtractionSettings(CR2013.FileTypeExtractionSettings settings)
        {
            // The reverse path: the contract is translated to currency, converted to core and then
            // stored; unlike location changes this has no local-request check.
            C.EntityClass.SetFileTypeExtractionSettings(Convert.ServiceToCoreFileTypeExtractionSettings(DataMemberTranslator<CR2013.FileTypeExtractionSettings>.Instance().ToCurrency<Currency.FileTypeExtractionSettings>(settings)));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public void RemoveFileType(string fileExtension)
        {
            // The extension is passed to core unchanged.
            C.EntityClass.RemoveFileType(fileExtension);
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public bool CanEditFileTypeExtractionSettings()
        {
            // Always true.
            return true;
        }   
    }
}
