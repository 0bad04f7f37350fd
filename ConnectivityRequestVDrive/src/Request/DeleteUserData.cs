using Connect.Client.Service;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;
using Connectivity.Request.VDrive.ServiceInterface;

namespace Connectivity.Request.VDrive.Request
{
    /// <summary>
    /// Delete the data related to the current user defined by its private key and 
    /// the current user name
    /// </summary>
    [RequestAttribute("DeleteUserData", 1, "D110832E-F8AD-42f7-82B3-A6B8EC38F7A1")]
    public class DeleteUserData : ContentSourceRequest<object>
    {
        private string m_userDataKey;
        private string m_userName;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="hostname">The name of the PC where the Content Service is installed</param>
        /// <param name="userDataKey"></param>
        public DeleteUserData(string userDataKey, string hostname)
            : base(hostname)
        {
            // The user name is captured when the request is constructed, not when it runs, so
            // Execute acts for whoever created the request.
            m_userName = RequestUtilities.GetUserName();
            m_userDataKey = userDataKey;
        }

        /// <summary>
        /// Deletes the data for this user for his secret key
        /// </summary>
        /// <param name="rContext">Request execution context</param>
        public override void Execute(RequestContext rContext)
        {
            // A new ClientContent is created for HostName on each Execute; the host name comes
            // from the ContentSourceRequest base constructor.
            ClientContent host = new ClientContent(HostName);
            host.DeleteUserData(m_userName, m_userDataKey);
        }

        /// <summary>
        /// A convenience property for the result of the request
        /// </summary>
        public override object Result { get { return null; } }
    }
}
