/*
 * Base for VDrive requests that carry a VDriveIPAddress. A null argument is replaced by an address
 * stored in app-domain data, and HostName and Port fall back to empty strings when no address is
 * set.
 */
using System;
using System.Linq;
using Connectivity.Request.VDrive.Currency;
using Connectivity.Request.VDrive.Interface;


namespace Connectivity.Request.VDrive {
    /// <summary>
    /// Base class for all VDrive requests.
    /// </summary>
    public abstract class VDriveRequest<T> : CommonRequest<T>, IVDriveIPAddress {
        internal VDriveRequest() { }
        public VDriveRequest(VDriveIPAddress vdrvIP) {
            //  Try to read our VDriveIPAddress from app domain when none is given.
            if (vdrvIP == null) {
                // The as cast yields null when the slot is unset or holds another type, so vdrvIP
                // then stays null.
                VDriveIPAddress ipAdd =
                    AppDomain.CurrentDomain.GetData("CONTENT_SERVICE_HOST_IP_ADDRESS") as VDriveIPAddress;
                if (ipAdd != null) {
                    vdrvIP = ipAdd;
                }
            }
            this.VDriveIPAddress = vdrvIP;
        }
        public VDriveIPAddress VDriveIPAddress { get; internal set; }

        public string HostName {
            get {
                if (VDriveIPAddress != null)
                    return VDriveIPAddress.HostName;
                // Empty rather than null, so callers can use HostName and Port without a null
                // check.
                return String.Empty;
            }
        }

        public string Port {
            get {
                if (VDriveIPAddress != null)
                    return VDriveIPAddress.Port;
                return String.Empty;
            }
        }
    }

}
