namespace Connectivity.Request.VDrive.ServiceInterface
{
    using System;

    /// <summary>
    /// Current status of a windows service.
    /// </summary>
    public enum WindowsServiceStatus
    {
        /// <summary>
        /// Continue pending.
        /// </summary>
        ContinuePending = 5,
        /// <summary>
        /// Paused.
        /// </summary>
        Paused = 7,
        /// <summary>
        /// Pause pending.
        /// </summary>
        PausePending = 6,
        /// <summary>
        /// Running.
        /// </summary>
        Running = 4,
        /// <summary>
        /// Start peinding.
        /// </summary>
        StartPending = 2,
        /// <summary>
        /// Stopped.
        /// </summary>
        Stopped = 1,
        /// <summary>
        /// Stop pending.
        /// </summary>
        StopPending = 3,
        /// <summary>
        /// Error getting the status.
        /// </summary>
        Error = 100,
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 101
    }

    /// <summary>
    /// Generic controls for any windows service.
    /// </summary>
    public interface IWindowsServiceControllerService
    {
        /// <summary>
        /// Start a service and optionally wait for the operation to complete.
        /// </summary>
        /// <param name="winService">Service to start.</param>
        /// <param name="waitForCompletion">Whether or not to wait for completion.</param>
        void Start(WindowsService winService, bool waitForCompletion);

        /// <summary>
        /// Stop a service and optionally wait for the operation to complete.
        /// </summary>
        /// <param name="winService">Service to stop.</param>
        /// <param name="waitForCompletion">Whether or not to wait for completion.</param>
        void Stop(WindowsService winService, bool waitForCompletion);

        /// <summary>
        /// Restart a service and optionally wait for the operation to complete.
        /// </summary>
        /// <param name="winService">Service to restart.</param>
        /// <param name="waitForCompletion">Whether or not to wait for completion.</param>
        void Restart(WindowsService winService, bool waitForCompletion);

        /// <summary>
        /// Pause a service and optionally wait for the operation to complete.
        /// </summary>
        /// <param name="winService">Service to pause.</param>
        /// <param name="waitForCompletion">Whether or not to wait for completion.</param>
        void Pause(WindowsService winService, bool waitForCompletion);

        /// <summary>
        /// Continue a service and optionally wait for the operation to complete.
        /// </summary>
        /// <param name="winService">Service to continue.</param>
        /// <param name="waitForCompletion">Whether or not to wait for completion.</param>
        void Continue(WindowsService winService, bool waitForCompletion);

        /// <summary>
        /// Find the status of a service.
        /// </summary>
        /// <param name="winService">Service to get status of.</param>
        /// <returns>Status info.</returns>
        WindowsServiceResult Status(WindowsService winService);

        /// <summary>
        /// Whether or not service can be stopped.
        /// </summary>
        /// <param name="winService">Service to check.</param>
        /// <returns>True/false based on ability to stop.</returns>
        bool CanStop(WindowsService winService);

        /// <summary>
        /// Whether or not service can be paused and continued.
        /// </summary>
        /// <param name="winService">Service to check.</param>
        /// <returns>True/false based on ability to pause and continue.</returns>
        bool CanPauseAndContinue(WindowsService winService);

        /// <summary>
        /// Beging monitoring a service. Note that each service will be monitored at only one interval.
        /// </summary>
        /// <param name="winService">Service to monitor.</param>
        /// <param name="monitor">Monitor delegate.</param>
        /// <returns>True/false based on monitoring success.</returns>
        bool RegisterWindowsServiceMonitor(WindowsService winService, Action<WindowsService, WindowsServiceResult> monitor);

        /// <summary>
        /// Stop monitoring a service.
        /// </summary>
        /// <param name="winService">Service to remove monitor from.</param>
        /// <param name="monitor">Monitor delegate.</param>
        /// <returns>True/false based on monitoring success.</returns>
        bool UnregisterWindowsServiceMonitor(WindowsService winService, Action<WindowsService, WindowsServiceResult> monitor);

        /// <summary>
        /// Whether or not a service is installed.
        /// </summary>
        /// <param name="winService">Service to check.</param>
        /// <returns>True/false based on installation state.</returns>
        bool IsServiceInstalled(WindowsService winService);
    }
}
