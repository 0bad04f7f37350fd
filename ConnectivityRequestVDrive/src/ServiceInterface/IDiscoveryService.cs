namespace Connectivity.Request.VDrive.ServiceInterface
{
    using Connectivity.Request.VDrive.Currency;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Possible change types that are reported when monitoring FileSystemAccessSources.
    /// Indicating FileSystemAccessSources being added, updated and removed.
    /// </summary>
    public enum VDriveChangeType
    {
        //
        //  Summary:
        //      Indicates FileSystemAccessSource change when a new FileSystemAccessSource is added.
        Add,
        //
        //  Summary:
        //      Indicates FileSystemAccessSource change when FileSystemAccessSource is updated.
        Update,
        //
        //  Summary:
        //      Indicates FileSystemAccessSource change when FileSystemAccessSource is removed.
        Remove
    }

    /// <summary>
    /// Standard container for a list of locations and also discovery functions.
    /// </summary>
    public interface IVDriveDiscoveryService
    {
        /// <summary>
        /// Top level enabled flag.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Directly accesss a windows service by name.
        /// </summary>
        string WindowsServiceName { get; }

        /// <summary>
        /// List of content sources.
        /// </summary>
        List<ContentSource> Locations { get; }

        /// <summary>
        /// This function is to be called to register actions for Connections.
        /// </summary>
        /// <param name="monitor">A function that takes a Connection and an VDriveChangeType as input.</param>
        /// <returns>Bool value indicating if the function was successfully registered.</returns>
        bool RegisterVDriveDiscoveryMonitor(Action<ContentSource, VDriveChangeType> monitor);

        /// <summary>
        /// This function is to be called to un-register actions for Connections.
        /// </summary>
        /// <param name="monitor">A function that takes a Connection and an VDriveChangeType as input.</param>
        /// <returns>Bool value indicating if the function was successfully un-registered.</returns>
        bool UnregisterVDriveDiscoveryMonitor(Action<ContentSource, VDriveChangeType> monitor);
    }
}
