/*
 * Defines a status-and-exception pair for Windows service operations, and a service identity keyed
 * by service name and machine. WindowsService builds a lower-cased "name-machine" id once in its
 * constructor. Equals and GetHashCode both use that id, so instances that differ only in letter
 * case are equal and hash alike.
 */
using System;
using System.ServiceProcess;
using Connectivity.Request.VDrive;
using Connectivity.Request.VDrive.ServiceInterface;
using Connectivity.Request.VDrive.Request;

namespace Connectivity.Request.VDrive.ServiceInterface
{
    public class WindowsServiceResult
    {
        public WindowsServiceResult(WindowsServiceStatus status, Exception ex)
        {
            Status = status;
            Exception = ex;
        }
        
        public WindowsServiceStatus Status { get; private set; }
        public Exception Exception { get; private set; } // we're not serializable for the moment
    }

    public class WindowsService : ICloneable
    {
        private string m_id;

        internal WindowsService(string name, string machineName)
        {
            Name = name;
            MachineName = machineName;
            // For example, "Spooler" on "PC1" gives the id "spooler-pc1".
            m_id = Name + "-" + MachineName;
            m_id = m_id.ToLower();
        }

        public string Name { get; private set; }
        public string MachineName { get; private set; }

        public object Clone()
        {
            // The clone is rebuilt from the same name and machine, so it gets the same id and
            // equals the original.
            return new WindowsService(this.Name, this.MachineName);
        }
        
        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        /// <summary>
        /// Compare by name and machinename
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            WindowsService sobj = obj as WindowsService;
            if (sobj == null)
                return false;

            return String.Compare(m_id, sobj.m_id, true) == 0;    
        }
    }
}
