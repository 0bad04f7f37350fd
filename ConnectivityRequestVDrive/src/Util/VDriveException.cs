/*
 * Two exception types share IVDriveException and carry the name of the host that failed. Both put
 * a CommunicationError message code and the host name into Data under fixed keys, so a handler can
 * read these from either type.
 */
using System;
using System.ServiceModel;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Util
{
    public class VDriveException: Exception, IVDriveException
    {
        /// <summary>
        /// The Data keys are added to a new, empty dictionary, so Add cannot hit a duplicate key
        /// here.
        /// </summary>
        internal VDriveException(string exMessage, Exception innerEx, string hostName)
            : base(exMessage, innerEx)
        {
            HostName = hostName;
            base.Data.Add("NoRepeatMessage", VDriveRequestManager.MessageCode.CommunicationError);
            base.Data.Add("ContentProviderId", HostName);
        }

        public string HostName { get; private set; }

    }
}

namespace Connectivity.Request.VDrive.Util
{
    public class VDriveCommunicationException : CommunicationException, IVDriveException
    {
        /// <summary>
        /// This overload makes cEx the InnerException and also stores it in
        /// OriginalCommunicationException.
        /// </summary>
        internal VDriveCommunicationException(string message, CommunicationException cEx, string hostName)
            : base(message, cEx)
        {
            this.HostName = hostName;
            this.OriginalCommunicationException = cEx;
            this.Data.Add("NoRepeatMessage", VDriveRequestManager.MessageCode.CommunicationError);
            this.Data.Add("ContentProviderId", HostName);
        }

        /// <summary>
        /// This overload copies cEx's message and inner exception instead of wrapping cEx itself.
        /// As a result, cEx can only be reached through OriginalCommunicationException.
        /// </summary>
        internal VDriveCommunicationException(CommunicationException cEx, string hostName)
            : base(cEx.Message, cEx.InnerException)
        {
            this.HostName = hostName;
            this.OriginalCommunicationException = cEx;
            this.Data.Add("NoRepeatMessage", VDriveRequestManager.MessageCode.CommunicationError);
            this.Data.Add("ContentProviderId", HostName);
        }

        public string HostName { get; private set; }

        public CommunicationException OriginalCommunicationException { get; private set; }
    }
}
