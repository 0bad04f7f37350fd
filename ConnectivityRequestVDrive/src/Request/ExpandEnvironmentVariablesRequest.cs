/*
 * Expands environment-variable references in a path when the request runs, and exposes the text
 * through Result. Standard variables are expanded first. Any remaining %Name% tokens are then
 * matched against special-folder enum names and replaced with those folder paths.
 */
using System;
using System.Linq;
using Connectivity.Request.Runtime;
using Connectivity.Request.Runtime.Attributes;
using Connectivity.Request.VDrive.Internal.Utils;

namespace Connectivity.Request.VDrive.Request
{
    [RequestAttribute("ExpandEnvironmentVariablesRequest", 1, "00A696B0-E5E0-41BE-A0A6-93BEB28F3A87")]
    public class ExpandEnvironmentVariablesRequest : CommonRequest<string>
    {
        private string m_path = String.Empty;
        private string m_return = String.Empty;

        public ExpandEnvironmentVariablesRequest(string path)
        {
            m_path = path;
        }
        
        /// <summary>
        /// Execute method for the request
        /// </summary>
        /// <param name="rContext">Request execution context</param>
        public override void Execute(RequestContext rContext)
        {
            // Null would make ExpandEnvironmentVariables throw, so a null or empty path is mapped
            // to an empty string and Result stays empty.
            m_return = Environment.ExpandEnvironmentVariables(String.IsNullOrEmpty(m_path) ? String.Empty : m_path);

            // Expand special folders
            if (m_return.Contains('%'))
            {
                foreach (Environment.SpecialFolder enumVal in Enum.GetValues(typeof(Environment.SpecialFolder)))
                {
                    // The match is case-sensitive on the enum name. For example, %Desktop% becomes
                    // the desktop folder path, while unknown tokens are left as they are.
                    m_return = m_return.Replace("%" + enumVal.ToString() + "%", Environment.GetFolderPath(enumVal));

                    // The loop stops early once no '%' is left. A stray '%' makes it try every
                    // enum value.
                    if (!m_return.Contains('%'))
                        break;
                }
            }
        }
        
        /// <summary>
        /// A convenience property for the result of the request
        /// </summary>
        public override string Result
        {
            get { return m_return; }
        }
    }
}
