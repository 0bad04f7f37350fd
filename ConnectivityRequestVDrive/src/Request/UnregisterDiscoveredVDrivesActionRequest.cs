using System;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Currency;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Unregisters a monitor to follow the synchronization state of the VDrives
    /// </summary>
    [RequestAttribute("UnregisterDiscoveredVDrivesActionRequest", 1, "E4521619-841D-4d45-94BE-6DBA9B2399C8")]
    public class UnregisterDiscoveredVDrivesActionRequest : CommonRequest<bool>
    {
        private bool m_results;
        /// <summary>
        /// Pass the same delegate that was registered, since removal is matched against the monitor
        /// given here.
        /// </summary>
        private Action<ContentSource, VDriveChangeType> m_monitor;
        
        /// <summary>
        /// Initializes a new instance of the UnregisterDiscoveredVDrivesActionRequest class
        /// </summary>
        public UnregisterDiscoveredVDrivesActionRequest(Action<ContentSource, VDriveChangeType> monitor)
        {
            m_monitor = monitor;
        }
        
        /// <summary>
        /// Execute method for the request
        /// </summary>
        /// <param name="rContext">Request execution context</param>
        public override void Execute(RequestContext rContext)
        {
            var vdiscoveryService = rContext.GetIVDriveDiscoveryService();
            // Result is whatever the discovery service reports for this delegate; it stays false
            // until Execute has run.
            m_results = vdiscoveryService.UnregisterVDriveDiscoveryMonitor(m_monitor);
        }
        
        /// <summary>
        /// A convenience property for the result of the request
        /// </summary>
        public override bool Result { get { return m_results; } }
    }
}
