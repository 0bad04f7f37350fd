using System;
using System.Net;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// This request is executed outside of the service, it checks if an IP address (assigned either by its IP host entry, its IP address 
    /// or by a host name would be local to this computer
    /// </summary>
    [RequestAttribute("IsLocalIpAddress", 1, "D6007FF3-AA1C-44D7-A7A1-DA8A112B431B")]
    public class IsLocalIpAddressRequest : CommonRequest<bool>
    {
        /// <summary>
        /// This stays false until Execute runs, and also when no usable input was given.
        /// </summary>
        private bool m_return;
        private IPHostEntry m_hostEntry;
        private IPAddress m_hostIPAddress;
        /// <summary>
        /// The host name starts as String.Empty, but the host-name constructor can still store
        /// null; the IsNullOrEmpty check in Execute covers both.
        /// </summary>
        private string m_hostName = String.Empty;
                
        /// <summary>
        /// A class constructor for checking locality to the client machine by name
        /// </summary>
        /// <param name="hostName"></param>
        public IsLocalIpAddressRequest(string hostName)
        {
            m_hostName = hostName;
        }
        
        /// <summary>
        /// A class constructor for checking locality to the client machine by IP host entry
        /// </summary>
        /// <param name="hostEntry"></param>
        public IsLocalIpAddressRequest(IPHostEntry hostEntry)
        {
            m_hostEntry = hostEntry;
        }
        
        /// <summary>
        /// A class constructor for checking locality to the client machine by IP address object
        /// </summary>
        /// <param name="hostIP"></param>
        public IsLocalIpAddressRequest(IPAddress hostIP)
        {
            m_hostIPAddress = hostIP;
        }
        
        /// <summary>
        /// Execute method for the request
        /// </summary>
        /// <param name="rContext">Request execution context</param>
        public override void Execute(RequestContext rContext)
        {
            // Only one input is checked, in the order IP address, host entry, host name. Each
            // constructor sets just one of them, so the order only matters if more are set.
            if(m_hostIPAddress != null)
            {
                m_return = RequestUtilities.IsLocalIpAddress(m_hostIPAddress);
                return;
            }

            if(m_hostEntry != null)
            {
                m_return = RequestUtilities.IsLocalIpAddress(m_hostEntry);
                return;
            }

            // With a null or empty host name nothing is checked, and the result stays false.
            if(!String.IsNullOrEmpty(m_hostName))
                m_return = RequestUtilities.IsLocalIpAddress(m_hostName);   
        }
        
        /// <summary>
        /// A convenience property for the result of the request
        /// </summary>
        public override bool Result
        {
            get { return m_return; }
        }
    }
}
