using System;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// This request is used to discover the VDrive.
    /// </summary>
    [Request("GetVDriveRequest", 1, "26A8F4EC-7035-45EA-A1FC-EBACCB4EAD00")]
    public class GetVDriveRequest : CommonRequest<VDriveRequestResult>
    {
        /// <summary>
        /// Result stays null until Execute has run, so callers must not read it before execution.
        /// </summary>
        private VDriveRequestResult m_result = null;
        private string m_hostName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetVDriveRequest"/> class.
        /// </summary>
        /// <param name="hostName">
        /// The host name of Collaboration.
        /// </param>
        public GetVDriveRequest(string hostName)
        {
            // A null or empty host name is passed on unchanged; nothing here validates it.
            m_hostName = hostName;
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
            RequestUtilities.VDriveRequestUtilResult result = 
                RequestUtilities.InitializeVDriveRequestUtilResult(m_hostName);

            // Success is always true here even when discovery reported an exception, so failure is
            // signalled only through Exception and a missing VDrive.
            m_result = new VDriveRequestResult(true, result.Exception,
                result.VDrive, result.MachineLocated);
        }

        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        public override VDriveRequestResult Result
        {
            get
            {
                return m_result;
            }
        }
    }
}
