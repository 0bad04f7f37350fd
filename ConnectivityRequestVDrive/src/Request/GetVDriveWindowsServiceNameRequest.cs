using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// This request is used to retrieve the windows service name of VDrive.
    /// </summary>
    [Request("GetVDriveWindowsServiceNameRequest", 1, "6BECD58E-49EA-4bca-A1F8-E6813A86414D")]
    public class GetVDriveWindowsServiceNameRequest : CommonRequest<string>
    {
        /// <summary>
        /// Starts as an empty string, which is what Result returns when no discovery service is
        /// available or Execute has not run.
        /// </summary>
        private string m_result = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetVDriveWindowsServiceNameRequest"/> class.
        /// </summary>
        public GetVDriveWindowsServiceNameRequest()
        {
        }

        /// <summary>
        /// Executes the request.
        /// </summary>
        /// <param name="rContext">
        /// <para>
        /// <c>RequestContext</c> provides all context needed for the request.
        /// </para>
        /// </param>
        public override void Execute(RequestContext rContext)
        {
            IVDriveDiscoveryService vds = 
                RequestUtilities.GetIVDriveDiscoveryService(rContext);

            // A missing discovery service leaves the empty-string default in place rather than
            // raising an error.
            if (vds != null)
            {
                m_result = vds.WindowsServiceName;
            }
        }

        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        public override string Result
        {
            get 
            { 
                return m_result; 
            }
        }
    }
}
