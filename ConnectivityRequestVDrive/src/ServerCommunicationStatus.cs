/*
 * Holds one server's name and whether it can be reached. The name is fixed at construction, and
 * only code in the same assembly can change the reachability flag.
 */
using System;

namespace Connectivity.Request.VDrive
{
    /// <summary>
    /// 对象表示某缓存服务器的联通状态
    /// </summary>
    public class ServerCommunicationStatus: ICloneable
    {
        /// <summary>
        /// 主机名称
        /// </summary>
        public string ServerName { get; private set; }

        /// <summary>
        /// 是否联通
        /// </summary>
        public bool Communicative { get; internal set; }

        public ServerCommunicationStatus(string serverName, bool communicative)
        {
            this.ServerName = serverName;
            this.Communicative = communicative;
        }

        /// <summary>
        /// Returns a new object with the same two values, so later changes to this instance's
        /// Communicative flag do not show in the copy.
        /// </summary>
        public object Clone()
        {
            return new ServerCommunicationStatus(this.ServerName, this.Communicative);
        }
    }
    
}
