using System;
using System.Collections.Generic;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Currency;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Registers a monitor for any changes to the discovered vdrives, i.e., follows the sync state of the VDrives
    /// </summary>
    [RequestAttribute("RegisterDiscoveredVDrivesActionRequest", 1, "4F074F43-0BDB-4c0a-A2D9-2ECFCE8F4FE4")]
    public class RegisterDiscoveredVDrivesActionRequest : CommonRequest<List<ContentSource>>
    {
        private List<ContentSource> m_results;
        /// <summary>
        /// The same delegate instance must later be passed to
        /// UnregisterDiscoveredVDrivesActionRequest to stop following changes.
        /// </summary>
        private Action<ContentSource, VDriveChangeType> m_monitor;
        
        /// <summary>
        /// Initializes a new instance of the RegisterDiscoveredVDrivesActionRequest class
        /// </summary>
        public RegisterDiscoveredVDrivesActionRequest(Action<ContentSource, VDriveChangeType> monitor)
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
            // The monitor is registered before Locations is read, so a change that happens after
            // the snapshot is taken still reaches the monitor.
            vdiscoveryService.RegisterVDriveDiscoveryMonitor(m_monitor);
            // Result stays null until Execute has run; afterwards it holds whatever list the
            // discovery service returns from Locations.
            m_results = vdiscoveryService.Locations;
        }
        
        /// <summary>
        /// A convenience property for the result of the request
        /// </summary>
        public override List<ContentSource> Result { get { return m_results; } }
    }
}
