namespace Connectivity.Request.VDrive.Currency
{
    /// <summary>
    /// Use this value to indicate whether a source has or has not been virtualized for synapse use.
    /// </summary>
    public enum ManagedPathEnum
    {
        /// <summary>
        /// This indicates the source has been fully virtualized for synapse, and is
        /// available for synapse use without further action.
        /// </summary>
        Yes = 0,
        /// <summary>
        /// This indicates the source has not been full virtualized for synapse. In
        /// order to use this source in synapse it will need to first be virtualized
        /// via the <see cref="API_Virtualize"/> API call.
        /// </summary>
        No = 1,
        /// <summary>
        /// With no explicit value, Unknown follows No and is 2. Yes is 0, so a default-initialized
        /// field reads as Yes, not Unknown.
        /// </summary>
        Unknown
    }
}
