using System.Data.SqlServerCe;
using Connect.MetaStore;
using Connect.Utilities;

namespace Connect.Content
{
    /// <summary>
    /// A ContentSource object specifies the license key, name and admin rights for Content
    /// </summary>
    public class ContentSource
    {
        /// <summary>
        /// Name of the Content Source Service
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Authentication Key or License Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// Allow or Disable RemoteAdmin
        /// </summary>
        public bool RemoteAdmin { get; set; }

        /// <summary>
        /// Constructor to create Content Source
        /// </summary>
        /// <param name="name">Content Source Name</param>
        /// <param name="key">Content Source Key</param>
        /// <param name="remoteadmin">Enable Remote Admin</param>
        public ContentSource(string name, string key, bool remoteadmin)
        {
            this.Name = name;
            this.Key = key;
            this.RemoteAdmin = remoteadmin;
        }

        /// <summary>
        /// Inserts initial data for Content Source
        /// </summary>
        /// <param name="name">Content Source Name</param>
        /// <param name="key">Content Source Key</param>
        /// <param name="remoteadmin">Enable Remote Admin</param>
        public static void Insert(string name, string key, bool remoteadmin)
        {
            IContentSourceStore store = MetaStorage.Instance.GetStore<IContentSourceStore>();
            store.Add(name, key, remoteadmin); 
        }

        /// <summary>
        /// Get the Content Info
        /// </summary>
        /// <returns>ContentSource data</returns>
        public static ContentSource Get()
        {
            IContentSourceStore store = MetaStorage.Instance.GetStore<IContentSourceStore>();
            return store.Get();
        }

        /// <summary>
        /// Set name to Content Source
        /// </summary>
        /// <param name="name">Content Source Name</param>
        public static void SetName(string name)
        {
            IContentSourceStore store = MetaStorage.Instance.GetStore<IContentSourceStore>();
            store.UpdateName(name);
        }

        /// <summary>
        /// Configures RemoteAdmin to Content Source
        /// </summary>
        /// <param name="allowadmin">Enable Content Source for RemoteAdmin Info</param>
        public static void SetRemoteadmin(bool allowadmin)
        {
            IContentSourceStore store = MetaStorage.Instance.GetStore<IContentSourceStore>();
            store.UpdateRemoteAdmin(allowadmin);
        }

        /// <summary>
        /// Set Key for Content Source
        /// </summary>
        /// <param name="key">Generated Key</param>
        public static void SetKey(string key)
        {
            IContentSourceStore store = MetaStorage.Instance.GetStore<IContentSourceStore>();
            store.UpdateKey(key);
        }
    }
} 
