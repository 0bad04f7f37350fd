namespace Connectivity.Request.VDrive.Interface
{
    /// <summary>
    /// Connection to a source for synapse.
    /// </summary>
    public interface IVContentSource
    {
        /// <summary>
        /// Machine that the source resides on.
        /// </summary>
        string HostName
        { get; }
    }
}
