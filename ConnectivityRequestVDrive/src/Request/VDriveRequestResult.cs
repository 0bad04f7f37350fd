using System;
using Connectivity.Request.VDrive.Currency;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Class return the VDrive request result.
    /// </summary>
    public class VDriveRequestResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VDriveRequestResult"/> class.
        /// </summary>
        /// <param name="success">
        /// If <c>true</c>, the request success
        /// </param>
        /// <param name="ex">
        /// The <see cref="System.Exception"/> for request failure.
        /// </param>
        /// <param name="vdrive">
        /// VDrive <see cref="ContentSource"/>
        /// </param>
        /// <param name="machineLocated">
        /// If <c>true</c>, the machine on the same network
        /// </param>
        internal VDriveRequestResult(bool success, Exception ex,    
            ContentSource vdrive, bool machineLocated)
        {
            // No check ties the flags together, so a result can carry Success true alongside a
            // non-null Exception, as GetVDriveRequest produces. Callers should inspect Exception
            // as well as Success.
            Success = success;
            Exception = ex;
            // VDrive may be null when discovery found nothing or failed; MachineLocated is stored
            // independently of it.
            VDrive = vdrive;
            MachineLocated = machineLocated;
        }

        /// <summary>
        /// Gets a value indicating whether the request sucessfully executed.
        /// </summary>
        public bool Success { get; internal set; }

        /// <summary>
        /// Gets the <see cref="System.Exception"/>, if request failed.
        /// </summary>
        public Exception Exception { get; internal set; }

        /// <summary>
        /// Gets the <see cref="ContentSource"/> of a VDrive.
        /// </summary>
        public ContentSource VDrive { get; internal set; }
        
        /// <summary>
        /// Gets a value indicating whether the machine on the same network
        /// </summary>
        public bool MachineLocated { get; internal set; }
    }
}
