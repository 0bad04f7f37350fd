using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// This request is used to check whether VDrive discovery is enabled.
    /// </summary>
    [Request("IsDiscoveryEnabledRequest", 1, "53D19404-826E-4A67-8DC8-3C75FF52B224")]
    public class IsDiscoveryEnabledRequest : CommonRequest<bool>
    {
        /// <summary>
        /// False is returned both when discovery is disabled and when no discovery service could be
        /// obtained, so callers cannot tell the two apart.
        /// </summary>
        private bool m_result = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="IsDiscoveryEnabledRequest"/> class.
        /// </summary>
        public IsDiscoveryEnabledRequest()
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

            // Without a service the request quietly keeps its default of false instead of failing.
            if (vds != null)
            {
                m_result = vds.IsEnabled;
            }
        }

        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        public override bool Result
        {
            get 
            {
                return m_result;
            }
        }
    }
}
