// Stand-in for ServiceHostBase.AddDefaultEndpoints(), which Mono's System.ServiceModel lacks.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel.Description;

namespace System.ServiceModel
{
    static class ServiceHostBaseExtensions
    {
        /// <summary>
        /// Adds an endpoint for each service contract of the service type at each http base address.
        /// </summary>
        public static ReadOnlyCollection<ServiceEndpoint> AddDefaultEndpoints(this ServiceHostBase host)
        {
            List<ServiceEndpoint> added = new List<ServiceEndpoint>();
            foreach (Uri address in host.BaseAddresses)
            {
                if (address.Scheme != Uri.UriSchemeHttp)
                {
                    continue;
                }
                foreach (Type contract in host.Description.ServiceType.GetInterfaces())
                {
                    if (contract.IsDefined(typeof(ServiceContractAttribute), true))
                    {
                        added.Add(host.AddServiceEndpoint(contract.FullName, new BasicHttpBinding(), address));
                    }
                }
            }
            return added.AsReadOnly();
        }
    }
}
