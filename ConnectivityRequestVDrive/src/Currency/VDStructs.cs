using Connectivity.Request.VDrive;
using Connectivity.Request.VDrive.Internal.Response;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;
using Connectivity.Service.Contracts;
using Connectivity.Service.Contracts.VDriveService;
using Connectivity.Shared.ResourcesAndLocale;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Connectivity.Request.VDrive.Currency
{
    /// <summary>
    /// Describes one search request. A new instance asks for the first page of a SystemSearch with
    /// the default properties and no conditions, groups, sort or extra entity IDs.
    /// </summary>
    public class SearchParameter
    {
        public SearchParameter()
        {
            PropertiesToGet = null;
            // FIRST_PAGE_BOOKMARK is null, so a null Bookmark means the first results block.
            Bookmark = SearchParameter.FIRST_PAGE_BOOKMARK;
            SearchType = SearchTypeEnum.SystemSearch;
            AdditionalEntityIds = null;
        }

        /// <summary>
        /// List of property providerIds to get.  If null or no entries then the default list is used.
        /// </summary>
        public List<PropertyId> PropertiesToGet { get; set; }
        /// <summary>
        /// Bookmark of the next required results block. 
        /// The bookmark of the first results block is SearchParameter.FIRST_PAGE_BOOKMARK.
        /// </summary>
        public string Bookmark { get; set; }

        /// <summary>
        /// An array of search conditions. If not specified the search matches all objects.
        /// Can be null, but not empty
        /// </summary>
        public Condition[] Conditions { get; set; }

        /// <summary>
        /// An array of groups of search conditions. If not specified the search does not match on groups of conditions.
        /// Can be null, but not empty
        /// </summary>
        public Group[] Groups { get; set; }

        /// <summary>
        /// An array of sort definitions defining the order of the search results. If not specified the search is sorted on name.
        /// Can be null, but not empty
        /// </summary>
        public Connectivity.Request.VDrive.Currency.SearchParameter.SortProperty[] Sort { get; set; }

        /// <summary>
        /// Determines how to return the results. Default is SystemSearch.
        /// </summary>
        public SearchTypeEnum SearchType { get; set; }

        /// <summary>
        /// Additional IDs to apply to the search allowing more than the searchsource entity to be matched. The
        /// search will act as if these lists of IDs have all been OR'ed together.
        /// Can be null, but not empty
        /// </summary>
        public Guid[] AdditionalEntityIds { get; set; }

        /// <summary>
        /// To assist in data-binding, and any unknown extensions required by callers
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// One search clause: a property, an operator applied to it, and how the clause counts
        /// toward the match.
        /// </summary>
        public class Condition
        {
            public enum RuleType
            {
                /// <summary>
                /// Applies rule only if there are conditions or groups that are labelled Must.
                /// </summary>
                May,
                /// <summary>
                /// Returns all objects that match this condition.
                /// </summary>
                Must,
                /// <summary>
                /// Returns objects that do not match this condition.
                /// </summary>
                MustNot
            }
            /// <summary>
            /// Defines the operations that may be performed when matching conditions
            /// </summary>
            public enum OperatorType
            {
                /// <summary>
                /// Returns true when a match is found.
                /// </summary>
                Has,
                /// <summary>
                /// Returns true matches.
                /// </summary>
                EQ,
                /// <summary>
                /// Returns true greaterthan matches
                /// </summary>
                GT,
                /// <summary>
                /// Returns true greaterthanorequal match
                /// </summary>
                GTEQ,
                /// <summary>
                /// Returns true lessthan match
                /// </summary>
                LT,
                /// <summary>
                /// Returns true lessthanorequal match
                /// </summary>
                LTEQ,
                /// <summary>
                /// Not equal match
                /// </summary>
                NE
            }

            /// <summary>
            /// The set of value kinds a condition can compare. No member of this class reads it.
            /// </summary>
            public enum ValueType
            {
                Bool,
                Guid,
                Integer,
                Real,
                Resource,
                String,
                UtcDateTime
            }

            /// <summary>
            /// Properties that can be referenced in the search.
            /// </summary>
            public SearchProperty Property { get; set; }

            /// <summary>
            /// The operator applied between the supplied data in this class and the property that the client wishes to match.
            /// The 'Has' operator is valid for single and array properties.
            /// </summary>
            public OperatorType Operator { get; set; }
            /// <summary>
            /// Must = all search conditions that are labelled 'Must' must be true.
            /// May  = only apply this condition if there are conditions or groups that are labelled 'Must'.
            /// MustNot = inverts the return to NOT the matching (used to perform searches
            /// on property values which do not match the source)
            /// </summary>
            public RuleType Rule { get; set; }
        }

        /// <summary>
        /// Can contain a list of 'Conditions'. For example, you may wish to filter out documents you have created where
        /// the title contains the string 'patent':
        /// 
        /// + Must - must be the categoryType 'Document'
        /// + Must - must be the contentType 'File'
        /// + Must - must have resource equal to the currently logged in user
        /// - MustNot - Titles with the substring 'patent'
        /// 
        /// You can possibly simulate this query using shell 'Search' dialogs, but it will take multiple steps.
        /// </summary>
        public class Group
        {
            /// <summary>
            /// Same members and meaning as Condition.RuleType, but a separate type. Values must be
            /// converted by name or number, not assigned directly.
            /// </summary>
            public enum RuleType
            {
                /// <summary>
                /// Applies rule only if there are conditions or groups that are labelled Must.
                /// </summary>
                May,
                /// <summary>
                /// Returns all objects that match this condition.
                /// </summary>
                Must,
                /// <summary>
                /// Returns objects that do not match this condition.
                /// </summary>
                MustNot
            }
            /// <summary>
            /// Groups nest through Groups, so conditions can form a tree of any depth.
            /// </summary>
            public Condition[] Conditions { get; set; }
            public Group[] Groups { get; set; }
            public RuleType Rule { get; set; }
        }

        /// <summary>
        /// Defines additional sorting on results. Each instance of this class defines one level of sorting, so you may compare sort on
        /// 'where created on' and 'where last edited on'. The example for Condition compared describes a query you may
        /// do for 'documents'. Your sorting definition might be:
        /// 
        /// + SortMust - objects must be sorted by ModifiedWhen
        /// + SortMust - objects must be sorted by CreatedWhen
        /// </summary>
        public class SortProperty
        {
            /// <summary>
            /// Ascending is the first member, so the default value of Direction is Ascending.
            /// </summary>
            public enum DirectionType
            {
                Ascending,
                Descending
            }
            /// <summary>
            /// Properties that can be referenced in the sort list. This list is a subset of Condition properties.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Sorting direction.
            /// </summary>
            public DirectionType Direction { get; set; }
        }

        /// <summary>
        /// Identification of the property by the property's provider identification and a moniker.
        /// </summary>
        public class PropertyId
        {
            public PropertyId() { }
            /// <summary>
            /// Both values are stored as given, with no null check.
            /// </summary>
            public PropertyId(string providerId, string moniker)
            {
                ProviderId = providerId;
                Moniker = moniker;
            }
            /// <summary>
            /// Id of the provider that publishes the property.
            /// </summary>
            public string ProviderId { get; set; }

            /// <summary>
            /// Used with ProviderIds that publish multiple properties to identify the property in the provider that the client wishes to set.
            /// </summary>
            public string Moniker { get; set; }
        }

        public enum SearchTypeEnum
        {
            /// <summary>
            /// Search in a system specific way, the normal way to search for content added to the system
            /// </summary>
            SystemSearch,
            /// <summary>
            /// Normal user initiated simple search, e.g. typing text into a search box
            /// </summary>
            UserSimpleSearch,
            /// <summary>
            /// Normal user initiated custom search, e.g. multi-criteria search using Advanced Search dialog
            /// </summary>
            UserAdvancedSearch
        };

        /// <summary>
        /// A const string can only hold null or a literal. Here null marks the first page, so
        /// compare bookmarks with null, not with an empty string.
        /// </summary>
        public const string FIRST_PAGE_BOOKMARK = null;
    }



    /// <summary>
    /// Represents a SearchProperty created from VDrive. All VDrive properties are SearchProperties that can
    /// be searchable.
    /// </summary>
    [DebuggerDisplay("Id='{Id}' Name='{Name}' Value={Value} IsSystem={IsSystem}")]
    public class SearchProperty
    {
        /// <summary>
        /// Every property is set only here, so an instance cannot change after it is built.
        /// </summary>
        public SearchProperty(string id, string name, object value, bool isSystem)
        {
            Id = id;
            Name = name;
            Value = value;
            IsSystem = isSystem;
        }
        public string Id { get; private set; }
        public string Name { get; private set; }
        public object Value { get; private set; }
        public bool IsSystem { get; private set; }
    }

    /// <summary>
    /// Represents Search Statistics
    /// </summary>
    public class Statistic
    {
        /// <summary>
        /// Value is untyped. Callers must know the type behind each Name.
        /// </summary>
        public string Name { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// Represents a list of Statistc Properties. 
    /// </summary>
    public class Statistics
    {
        /// <summary>
        /// A list of Statistic properties available
        /// </summary>
        public Statistic[] StatisticsList { get; set; }

        /// <summary>
        /// If a Managed Folder has been specified, this will have the processing state information of this entity
        /// </summary>
        public CurrentProcessingEntity CurrentProcessingEntity { get; set; }

        /// <summary>
        /// If a Managed Folder has been specified, this property determines if that particular folder exists or not 
        /// </summary>
        public bool FolderFound { get; set; }
    }

    /// <summary>
    /// Represents a particular ManagedLocation that is actively being processed for property and content crawling
    /// </summary>
    public class CurrentProcessingEntity
    {
        /// <summary>
        /// Specifies the unique ID of the ManagedLocation
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The type name of the object being that which is processed, i.e "shortcut", "virtualfolder", "todo", etc
        /// </summary>
        public string EntityClassName { get; set; }
        /// <summary>
        /// The absolute path of the object being processed
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The crawl state of the object
        /// </summary>
        public ProcessStateEnum ProcessState { get; set; }

        /// <summary>
        /// If the Managed location touches a file, this property specifies the total number of objects
        /// that will be inserted into the workingset which represent everything within the folder
        /// </summary>
        public long DeepObjectCount { get; set; }

        /// <summary>
        /// Ordering of the members follows declaration. The numeric value of each state is its
        /// position.
        /// </summary>
        public enum ProcessStateEnum
        {
            /// <summary>
            /// Updating properties
            /// </summary>
            Properties,
            /// <summary>
            /// Crawling
            /// </summary>
            Crawl,
            /// <summary>
            /// Instantiating Folder Deep Structure
            /// </summary>
            DeepObjects,

            /// <summary>
            /// Crawling (Full Content)
            /// </summary>
            FullContent,

            /// <summary>
            /// Deleting
            /// </summary>
            Delete
        }
    }
}
namespace Connectivity.Request.VDrive.Currency
{
    /// <summary>
    /// A managed folder location. Identity is the LocalPath only, compared case-insensitively, as
    /// defined by Equals and GetHashCode below.
    /// </summary>
    public class ManagedLocation : System.ICloneable
    {
        /// <summary>
        /// Orders non-null locations by Name, case-insensitively under the current culture. Nulls
        /// sort after every non-null location.
        /// </summary>
        public class ManagedLocation_NameComparer : System.Collections.Generic.Comparer<ManagedLocation>
        {
            public override int Compare(ManagedLocation x, ManagedLocation y)
            {
                if ((x == null) && (y == null))
                {
                    return 0;
                }
                if ((x == null) && (y != null))
                {
                    return 1;
                }
                if ((x != null) && (y == null))
                {
                    return -1;
                }
                // Locations with the same LocalPath compare as 0 even if their Names differ.
                if (x.Equals(y))
                {
                    return 0;
                }
                // Different LocalPaths never return 0. When the Names are equal, the LocalPaths
                // decide the order.
                int byName = string.Compare(x.Name, y.Name, true/*ignoreCase*/);
                if ((byName != 0 ? byName : string.Compare(x.LocalPath, y.LocalPath, true/*ignoreCase*/)) < 0)
                {
                    return -1;
                }
                return 1;
            }
        }

        /// <summary>
        /// One shared instance, exposed through NameComparer. It holds no state, so sharing is
        /// harmless.
        /// </summary>
        static ManagedLocation.ManagedLocation_NameComparer m_StaticNameComparer =
                                new ManagedLocation.ManagedLocation_NameComparer();
        
        public static ManagedLocation.ManagedLocation_NameComparer NameComparer
        {
            get
            {
                return m_StaticNameComparer;
            }
        }



        public string Description { get; set; }
        public string LocalPath { get; set; }
        public string NetworkPath { get; set; }
        public string Mapping { get; set; }
        public System.Guid Id { get; set; }

        /// <summary>
        /// Name of the ManagedLocation.  If Name is not specified the last name of the path
        /// is the name.  If there are mappings, i.e. NetworkPath is specified, then the name
        /// will be based on the NetworkPath and not the LocalPath so that its more recognizable
        /// to the user.
        /// If NetworkPath is not specified the name will use the LocalPath.  Not XML serialized
        /// since it doesn't need to be stored and can be computed when needed.
        /// </summary>
        public string Name
        {
            get
            {
                // Name is derived every time and never stored, so it follows any change to
                // Mapping, NetworkPath or LocalPath.
                string path = this.ResolvedPathIncludingMapping;
                string name = String.Empty;
                if (!string.IsNullOrEmpty(path))
                {
                    // Takes the last path segment. For example, \\srv\share\docs gives "docs".
                    name = System.IO.Path.GetFileName(path);
                    // A root such as C:\ or a path ending in a separator has no last segment, so
                    // the whole path is used as the name. For example, "C:\" stays "C:\".
                    if (string.IsNullOrEmpty(name))
                    { name = path; }
                }
                return name;
            }
        }

        /// <summary>
        /// Describes the path that VDrive will use to access the location.  
        /// It resolves the path using the Mapping first, then NetworkPath then LocalPath.
        /// </summary>
        public string ResolvedPathIncludingMapping
        {
            get
            {
                // Precedence is Mapping, then NetworkPath, then LocalPath. An empty string counts
                // as unset. For example, Mapping="" and NetworkPath="\\srv\a" give "\\srv\a". The
                // result is null or empty only when all three are.
                string returnPath = !string.IsNullOrEmpty(this.Mapping) ? this.Mapping : this.NetworkPath;
                if (string.IsNullOrEmpty(returnPath))
                { returnPath = this.LocalPath; }
                return returnPath;
            }
        }

        /// <summary>
        /// Describes the maangedlocation path that VDrive will use to access the location
        /// via either 1) the NetworkPath or 2) LocalPath.
        /// </summary>
        public string ResolvedPathExcludingMapping
        {
            get
            {
                // Ignores Mapping. NetworkPath wins when non-empty, otherwise LocalPath is
                // returned, even if it is null.
                if (string.IsNullOrEmpty(this.NetworkPath))
                {
                    return this.LocalPath;
                }

                return this.NetworkPath;
            }
        }

        /// <summary>
        /// Describes the resolved VDrive resource type for the ManageLocation
        /// </summary>
        public string ResolvedAccessExcludingMapping
        {
            get
            {
                // Decided by NetworkPath alone. Mapping and LocalPath do not affect the result.
                if (!string.IsNullOrEmpty(this.NetworkPath))
                {
                    return Resource.Remote;
                }
                else
                {
                    return Resource.Local;
                }
            }
        }

        /// <summary>
        /// Determines equality between ManagedLocations.  It is assumed LocalPath is unique.
        /// Other properties are ignored.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any non-ManagedLocation, including null, is unequal.
            ManagedLocation source = obj as ManagedLocation;
            if (source == null)
                return false;
            // Two locations whose LocalPath is null are equal, and a null LocalPath is unequal to
            // any non-null one.
            return String.Compare(LocalPath, source.LocalPath, true/*ignoreCase*/) == 0;
        }
        /// <summary>
        /// Case-insensitive current-culture hashing, so that locations that Equals treats as equal
        /// hash alike. Keep this in step with Equals if either changes.
        /// </summary>
        public override int GetHashCode()
        {
            return LocalPath == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(LocalPath);
        }


        /// <summary>
        /// Shallow copy of the five stored fields. Name and the Resolved values are derived, so the
        /// clone recomputes them.
        /// </summary>
        public object Clone()
        {
            return new ManagedLocation()
            {
                LocalPath = this.LocalPath,
                Mapping = this.Mapping,
                NetworkPath = this.NetworkPath,
                Description = this.Description,
                Id = this.Id
            };
        }
    }
}
namespace Connectivity.Request.VDrive.Currency
{
    /// <summary>
    /// Results of IRequestSession_GetIsPathManaged.
    /// </summary>
    public class UserFolderAccessResult
    {
        /// <summary>
        /// Exception is null when the call succeeded. Access is null when no permission was
        /// determined.
        /// </summary>
        public UserFolderAccessResult(bool pathExists, Exception ex, UserFolderAccessEnum? access)
        {
            PathExists = pathExists;
            Exception = ex;
            Access = access;
        }

        /// <summary>
        /// true if the UNC path exists.
        /// </summary>
        public bool PathExists { get; private set; }
        /// <summary>
        /// The captured exception from the VDrive Service if one occured, otherwise null.
        /// </summary>
        public Exception Exception { get; private set; }
        /// <summary>
        /// If non-null, indicates the VDrive User folder permission for the content source.
        /// </summary>
        public UserFolderAccessEnum? Access { get; private set; }
    }
    /// <summary>
    /// Results of IRequestSession_GetIsPathManaged.
    /// </summary>
    public class IsManagedFolderResult
    {
        /// <summary>
        /// Captures the lookup result in one immutable object. Any argument except the bools may be
        /// null.
        /// </summary>
        public IsManagedFolderResult(bool validPath, Exception ex, ManagedPathEnum? managedPath,
            ContentSourceConfig cfg, ManagedLocation foundLoc, bool foundLocIsParentPath, string vdriveHostName)
        {
            ValidPath = validPath;
            Exception = ex;
            ManagedPath = managedPath;
            VDriveConfig = cfg;
            ManagedLocation = foundLoc;
            ManagedLocationIsParentPath = foundLocIsParentPath;
            VDriveHostName = vdriveHostName;
        }

        /// <summary>
        /// true if the specified UNC path exists as a "valid" path, not a path that is a non-existent future path.
        /// </summary>
        public bool ValidPath {get; private set;}
        /// <summary>
        /// The captured exception from the VDrive Service if one occured, otherwise null.
        /// </summary>
        public Exception Exception {get; private set;}
        /// <summary>
        /// If non-null, indicates if the specified path is a ManagedLocation or the ManagedLocation's parent path.  
        /// This property is only set is VDrive managed folders exists.
        /// </summary>
        public ManagedPathEnum? ManagedPath {get; private set;}
        /// <summary>
        /// If non-null, indicates the VDrive configuration information for the ContentSource.
        /// </summary>
        public ContentSourceConfig VDriveConfig { get; private set; }
        /// <summary>
        /// If non-null, indicates the actual ManagedLocation that either matches the specified path or its parent path.
        /// </summary>
        public ManagedLocation ManagedLocation { get; private set; }
        /// <summary>
        /// true if the ManagedLocation is the parent path of the specified path.
        /// </summary>
        public bool ManagedLocationIsParentPath { get; private set; }
        /// <summary>
        /// The hostname through which VDrive content is being served.
        /// </summary>
        public string VDriveHostName { get; private set; }
    }
    /// <summary>
    /// Results of IRequestSession_IsPathManagedInList.
    /// </summary>
    public class IsPathManagedInListResult
    {
        /// <summary>
        /// Note the constructor sets ManagedLocationIsParentPath before ManagedLocation. The order
        /// has no effect because the setters are plain.
        /// </summary>
        public IsPathManagedInListResult(ManagedPathEnum? managedPath, ManagedLocation foundLoc, bool foundLocIsParentPath)
        {
            ManagedPathEnum = managedPath;
            ManagedLocationIsParentPath = foundLocIsParentPath;
            ManagedLocation = foundLoc;
        }

        /// <summary>
        /// If non-null, indicates if the specified path is a ManagedLocation or the ManagedLocation's parent path.  
        /// </summary>
        public ManagedPathEnum? ManagedPathEnum { get; private set; }
        /// <summary>
        /// If non-null, indicates the actual ManagedLocation that either matches the specified path or its parent path.
        /// </summary>
        public ManagedLocation ManagedLocation { get; private set; }
        /// <summary>
        /// true if the ManagedLocation is the parent path of the specified path.
        /// </summary>
        public bool ManagedLocationIsParentPath { get; private set; }
    }

    /// <summary>
    /// Identity is HostName alone, compared case-sensitively by Equals. Status, IsConnecting and
    /// WindowsService are ignored.
    /// </summary>
    public class ContentSource : ICloneable
    {
        public enum ConnectionStatus
        {
            Enabled,
            Disabled
        }
        public ContentSource(string hostname, WindowsService windowsSrv, ConnectionStatus status, bool isConnecting)
        {
            HostName = hostname;
            WindowsService = windowsSrv;
            Status = status;
            IsConnecting = isConnecting;
        }
        /// <summary>
        /// Only this assembly can change HostName after construction. Because it drives the hash,
        /// changing it while the object is in a hash set or dictionary key loses the entry.
        /// </summary>
        public string HostName { get; internal set; }
        public WindowsService WindowsService { get; set; }
        public bool IsLocalMachine
        {
            get
            {
                // Evaluated on every read, not cached.
                return RequestUtilities.IsLocalIpAddress(HostName);
            }
        }

        public ConnectionStatus Status { get; set; }
        public bool IsConnecting { get; set; }

        public object Clone()
        {
            // WindowsService is copied through its own Clone when present, so the clone does not
            // share it. A null service stays null.
            return new ContentSource(HostName, WindowsService == null ? null : WindowsService.Clone() as WindowsService, Status, IsConnecting);
        }
        public override int GetHashCode()
        {
            // Throws NullReferenceException when HostName is null, so instances used as hash keys
            // need a host name.
            return HostName.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            ContentSource csObj = obj as ContentSource;
            if (csObj == null)
                return false;
            // Culture-sensitive and case-sensitive, so "Host" and "host" are different sources.
            return string.Compare(HostName, csObj.HostName) == 0;
        }
    }

    /// <summary>
    /// Settings for one content source. The arrays and the list may be null; nothing here
    /// initializes them.
    /// </summary>
    public class ContentSourceConfig
    {
        public string Name { get; set; }
        public string MachineName { get; set; }

        /// <summary>
        /// Indicates a VDrive "remote" share using secure remote administration.  Only one configured on local machine.
        /// </summary>
        public bool RemoteAdminAccess { get; set; }

        /// <summary>
        /// Where the VDrive log file is to be written.
        /// </summary>
        public string LogFilePath { get; set; }

        /// <summary>
        /// Items compare by LocalPath, so list lookups such as Contains or IndexOf match on
        /// LocalPath only.
        /// </summary>
        public List<ManagedLocation> ManagedLocations { get; set; }

        /// <summary>
        /// String of all file extensions that VDrive will crawl.
        /// </summary>
        public string[] FileExtensions { get; set; }

        /// <summary>
        /// String of all property moniker extensions that VDrive will crawl.
        /// </summary>
        public string[] BasicSearchProperties { get; set; }

        /// <summary>
        /// folder location to store Image store data
        /// </summary>
        public string ImageStoreLocation { get; set; }
    }

}
