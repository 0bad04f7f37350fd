using System;
using Connectivity.Request.Runtime;
using Connectivity.Request.VDrive.Currency;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// This request is used to ping the VDrive.
    /// </summary>
    [Request("PingVDriveRequest", 1, "80869181-0D78-4e6d-9D99-E7CE4D40ADCC")]
    public class PingVDriveRequest : ContentSourceRequest<VDriveRequestResult>
    {
        private ContentSource m_vdrive = null;
        private VDriveRequestResult m_result;

        /// <summary>
        /// Initializes a new instance of the <see cref="PingVDriveRequest"/> class.
        /// </summary>
        /// <param name="vdrive">
        /// VDrive <see cref="ContentSource"/>.
        /// </param>
        public PingVDriveRequest(ContentSource vdrive)
            : base(vdrive.HostName)
        {
            // A null vdrive would already have failed in the base constructor call on HostName.
            m_vdrive = vdrive;
            // The clone, not the caller's instance, is marked as connecting, so the original
            // source is left unchanged until the ping result replaces it.
            ContentSource connectSource = m_vdrive.Clone() as ContentSource;
            connectSource.IsConnecting = true;
            // Seeding a result here means Result is never null, even before Execute, and reports
            // the drive as connecting with its machine not yet located.
            m_result = new VDriveRequestResult(true, null, connectSource, false);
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
                RequestUtilities.PingVDrive(m_vdrive, rContext);

            // This replaces the placeholder entirely, so the connecting clone is dropped in favour
            // of whatever drive the ping returns.
            m_result = new VDriveRequestResult(result.Success, result.Exception,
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
