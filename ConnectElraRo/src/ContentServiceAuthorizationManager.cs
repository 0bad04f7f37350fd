/*
 * Registers the program as a Windows service and gates incoming WCF calls on client locale. The
 * installer runs the service under LocalSystem. Each call first passes through a locale check,
 * which throws when the client's locale header disagrees with the service's UI culture. Only after
 * that check passes are the per-operation context and base authorization run.
 */
namespace Connect.ElraRo
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Connect.Logging;
    using System.ServiceProcess;
    using System.ComponentModel;
    using System.Configuration.Install;
    using Connect.Exceptions;


    /// <summary>
    /// The installer is picked up through RunInstaller(true) and adds both the service installer
    /// and the process installer, so the name and account are applied together.
    /// </summary>
    [RunInstaller(true)]
    public class ElraRoInstaller : Installer
    {
        // Declare the service installer
        private ServiceInstaller m_serviceInstaller;

        // Declare the process installer
        private ServiceProcessInstaller m_serviceProcessInstaller;

        public ElraRoInstaller()
        {
            m_serviceInstaller = new ServiceInstaller();
            m_serviceProcessInstaller = new ServiceProcessInstaller();

            // Setup the service accounts properties
            // run the svc under the localsystem account for entire session
            m_serviceProcessInstaller.Account = ServiceAccount.LocalSystem;

            // Setup the service installer properties
            m_serviceInstaller.ServiceName = "Autodesk Content Service";
            m_serviceInstaller.Description = "Autodesk Content Service";

            // Add both installers to the installers collection
            Installers.Add(m_serviceInstaller);
            Installers.Add(m_serviceProcessInstaller);
        }
    }

    public class ContentServiceAuthorizationManager : ServiceAuthorizationManager
    {
        protected override bool CheckAccessCore(OperationContext operationContext)
        {
            // The locale check runs first, so a mismatched client throws before the context is
            // initialized or base authorization runs.
            EnsureClientCompatiblity(operationContext);

            Connect.Utilities.OperationContext.InitializeContext();

            return base.CheckAccessCore(operationContext);
        }

        private void EnsureClientCompatiblity(OperationContext operationContext)
        {
            // Service-information calls skip the locale check.
            if (operationContext.EndpointDispatcher.ContractName.Contains("IServiceInformationContract"))
                return;

            string requestedLocaleName = string.Empty;
            int headerIndex;
            try
            {
                // Metadata requests to a "/mex" address are also exempt from the locale check.
                if (operationContext.IncomingMessageHeaders.To.AbsoluteUri.EndsWith("/mex", StringComparison.InvariantCultureIgnoreCase))
                    return;

                headerIndex = operationContext.IncomingMessageHeaders.FindHeader("ContentExplorer.ClientLocaleName", "ContentExplorer");
                if (headerIndex >= 0)
                {
                    requestedLocaleName = operationContext.IncomingMessageHeaders.GetHeader<string>(headerIndex);
                }
            }
            catch
            {
            }

            string serviceLocaleName = Connect.Shared.ResourcesAndLocale.ApplicationCulture.CurrentUICulture;
            // The comparison ignores case, so "en-us" matches "en-US".
            if (!requestedLocaleName.Equals(serviceLocaleName, StringComparison.InvariantCultureIgnoreCase))
            {
                string requestedCultureName = requestedLocaleName;
                string serviceCultureName = serviceLocaleName;
                // This only normalizes names for the error, e.g. "en-us" becomes "en-US"; if
                // either name fails to parse, the raw strings remain.
                try
                {
                    requestedCultureName = new System.Globalization.CultureInfo(requestedLocaleName).Name;
                    serviceCultureName = new System.Globalization.CultureInfo(serviceLocaleName).Name;
                }
                catch
                {
                }
                throw new IndexingServiceException(IndexingServiceError.IncompatibleClientLocale, requestedCultureName, serviceCultureName);
            }
        }
    }
}
