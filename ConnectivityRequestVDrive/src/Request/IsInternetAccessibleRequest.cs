using System;
using System.Runtime.InteropServices;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Request to find out if the machine is accessible to the internet
    /// </summary>
    [RequestAttribute("IsInternetAccessibleRequest", 1, "C6A292B5-B1E2-4CDB-A3D7-13FECD607774")]
    public class IsInternetAccessibleRequest : CommonRequest<bool>
    {
        private bool m_return;

        /// <summary>
        /// Class constructor
        /// </summary>
        public IsInternetAccessibleRequest()
            : base()
        {
        }
        
        /// <summary>
        /// Execute method for the request
        /// </summary>
        /// <param name="rContext">Request execution context</param>
        public override void Execute(RequestContext rContext)
        {
            m_return = IsInternetAccessible();
        }
        
        /// <summary>
        /// A convenience property for the result of the request
        /// </summary>
        public override bool Result
        {
            get { return m_return; }
        }

        #region DLL imports

        /// <summary>
        /// The values are bit flags, so the state returned in flags may combine several of them.
        /// </summary>
        [Flags]
        private enum ConnectionStatusEnum : int
        {
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40,
        }

        /// <summary>
        /// CharSet.Auto lets the marshaller pick the ANSI or Unicode form of the entry point at
        /// runtime.
        /// </summary>
        [DllImport("wininet", CharSet = CharSet.Auto)]
        static extern bool InternetGetConnectedState
            (
            ref ConnectionStatusEnum flags,
            int dw
            );

        #endregion

        private static bool IsInternetAccessible()
        {
            // The flags are passed by reference and written by the call, but only the boolean
            // return decides the result.
            ConnectionStatusEnum flags = 0;
            // The result reflects the configured connection state that wininet reports; a true
            // value does not prove that a remote host can be reached.
            return InternetGetConnectedState(ref flags, 0);
        }
    }
}
