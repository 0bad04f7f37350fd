/*
 * Holds the fixed details of a content location: root path, optional network path, mapped drive,
 * creation time and description. An Id can be assigned from inside the assembly. All values are
 * set through a constructor, and only Id can change afterwards.
 */
using System;

namespace Connect.Content
{
    public class Location
    {
        /// <summary>
        /// Stays Guid.Empty until code in this assembly sets Id.
        /// </summary>
        private Guid m_id = Guid.Empty;
        private string m_rootPath;
        private string m_networkPath;
        private string m_mappeddrive;
        private DateTime m_createTime;
        private string m_description;

        public Location(string rootPath, string networkpath, string mappeddrive, DateTime createTime, string description)
        {
            m_rootPath = rootPath;
            m_networkPath = networkpath;
            m_mappeddrive = mappeddrive;
            m_createTime = createTime;
            m_description = description;
        }

        /// <summary>
        /// Stamps the location with the current local time.
        /// </summary>
        public Location(string rootPath, string networkpath, string mappeddrive, string description) : this(rootPath, networkpath, mappeddrive, DateTime.Now, description)
        {
        }

        public bool NetworkVisible
        {
            // True only when a non-empty network path was given; null and "" both count as not
            // visible.
            get { return !String.IsNullOrEmpty(NetworkPath); }
        }

        public String RootPath
        {
            get { return m_rootPath; }
        }

        public String NetworkPath
        {
            get { return m_networkPath; }
        }

        public String MappedDrive
        {
            get { return m_mappeddrive; }
        }

        public DateTime CreateTime
        {
            get { return m_createTime; }
        }

        public String Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// The id of the location.
        /// </summary>
        public Guid Id
        {
            get { return m_id; }
            // Only code in this assembly can assign the id.
            internal set { m_id = value; }
        }
    }
}
