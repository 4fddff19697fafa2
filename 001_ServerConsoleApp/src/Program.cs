using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.Reflection;

namespace ServerConsoleApp
{
    class Program
    {
        /// <summary>
        /// Shared between StartAllConfiguredServices, which adds each opened host, and
        /// PrintHostInfo, which reads them, so the start call must run before the print call.
        /// </summary>
        static List<ServiceHost> hosts = new List<ServiceHost>();

        static void Main(string[] args)
        {
            StartAllConfiguredServices();
            PrintHostInfo();

            Console.WriteLine("服务已启动，按任意键中止...");
            Console.ReadKey(true);

        }

        static void OpenHost(Type t)
        {
            // No base addresses are passed here, so addresses come from the configuration entry
            // whose name matches this service type.
            ServiceHost h = new ServiceHost(t, new Uri[0]);
            // When configuration yields at most one endpoint, WCF adds default endpoints for each
            // base address and implemented contract.
            if (h.Description.Endpoints.Count <= 1)
            {
                h.AddDefaultEndpoints();
            }
            // If Open throws, the host is never added to the list, and the exception ends startup.
            h.Open();
            hosts.Add(h);
        }

        public static void PrintHostInfo()
        {
            Console.ForegroundColor = ConsoleColor.DarkGreen;
            Console.WriteLine("Start:");
            Console.WriteLine("-------------------------------------------------");

            foreach (ServiceHost host in hosts)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Host is runing! and state is {0}", host.State);
                Console.WriteLine("Endpoints count is {0}", host.Description.Endpoints.Count);
                Console.ForegroundColor = ConsoleColor.Yellow;
                foreach (ServiceEndpoint endpoint in host.Description.Endpoints)
                {
                    Console.WriteLine("[EP]: {0},[A]: {1}, [B]: {2}, [C]: {3}",
                        endpoint.Name, endpoint.Address,
                        endpoint.Binding.Name, endpoint.Contract.Name);
                }
                Console.ForegroundColor = ConsoleColor.DarkGreen;
                Console.WriteLine("-------------------------------------------------");
            }
        }

        public static void StartAllConfiguredServices()
        {
            // Configuration.
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(Assembly.GetEntryAssembly().Location);
            // Section group.
            ServiceModelSectionGroup serviceModelSectionGroup = (ServiceModelSectionGroup)config.GetSectionGroup("system.serviceModel");
            // Services.

            foreach (ServiceElement se in serviceModelSectionGroup.Services.Services)
            {
                string serviceName = se.Name;
                // The config name is joined with the assembly name, e.g. "Ns.Calc" becomes
                // "Ns.Calc, WCFServices"; Type.GetType returns null when that type or assembly
                // cannot be found.
                Type serviceType = Type.GetType(serviceName + ", WCFServices");
                if (serviceType == null)
                {
                    // Hosts opened for earlier entries are already open and stay in the list when
                    // this exception stops the loop.
                    throw new Exception("Invalid Service Type " + serviceName + " in configuration file.");
                }
                OpenHost(serviceType);
            }            
        }
    }
}
