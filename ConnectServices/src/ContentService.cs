using System;
using System.Collections.Generic;
using Connect.Service.Contracts;
using Connect.Service.Contracts.R2012;
using Connect.Service.Contracts.Information;
using Connect.Shared.ResourcesAndLocale;

namespace Connect.Services
{
    /// <summary>
    /// Implementation of the Content Service and its interfaces.
    /// </summary>
    public class ContentService : ContentService2013,
        IServiceInformationContract
    {
        /// <summary>
        /// Initializes a new instance of the ContentService class.
        /// </summary>
        public ContentService()
        {
            ApplicationCulture.SetThreadCultures();
        }

        #region IServiceInformationContract members

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public ValuePair[] Properties()
        {
            List<ValuePair> properties = new List<ValuePair>();

            // Find supported version from Content Service entry
            ServiceConfig.ServiceElement content = ServiceConfig.Instance.Services["Content"];
            // With no Content entry, the result is an empty array, never null.
            if (null != content)
            {
                foreach (ServiceConfig.ServicePropertyElement pe in content.ServiceProperties)
                {
                    // Culture-sensitive, case-sensitive comparison. Each matching property adds
                    // its own pair, so duplicate SupportedVersion entries produce duplicate pairs.
                    if (0 == String.Compare(pe.Name, "SupportedVersion"))
                    {
                        properties.Add(new ValuePair("SupportedVersion", pe.Value));
                    }
                }
            }

            return properties.ToArray();
        }

        #endregion
    }
}
