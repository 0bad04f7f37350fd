/*
 * Base class that lets each request carry a completion callback inside its assembly.
 */
using Connectivity.Request.Runtime;
using System.Xml.Serialization;
using Connectivity.Request.VDrive;

namespace Connectivity.Request.VDrive
{
    public class CommonBaseRequest
    {
        /// <summary>
        /// Visible only within this assembly, and null until something assigns it.
        /// </summary>
        internal RequestCompleteDelegate RequestCompleteDelegate { get; set; }    
    }
}
