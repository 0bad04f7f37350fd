namespace Connectivity.Request.VDrive.Util
{
    /// <summary>
    /// Adds common features that enables tracking of the source of the exceptions when they occur.
    /// </summary>
    public interface IVDriveException
    {
        /// <summary>
        /// Synapse client or source that tossed this error.
        /// </summary>
        string HostName
        { get; }
    }
}
