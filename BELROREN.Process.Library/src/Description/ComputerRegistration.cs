/*
 * Describes the local computer. Create fills a record with the machine name and the current time,
 * then ties it to a Guid kept under a LocalMachine registry key, so every call after the first
 * returns the stored Guid instead of the new one. GetAddress returns one address string from the
 * active Ethernet interfaces that have a gateway, or null when none qualifies.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace BELROREN.Process.Library.Description
{
    [Serializable, System.ServiceModel.ServiceContract]
    public class ComputerRegistration
    {
        public ComputerRegistration()
        {
            Id = -1;
        }

        public int Id
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public Guid Guid
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public DateTime Modified
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public DateTime Created
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public string Description
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        public string Name
        {
            [System.ServiceModel.OperationContract]
            get;
            [System.ServiceModel.OperationContract]
            set;
        }

        /// <summary>
        /// The record's Id stays -1 and its Description is empty. Only Guid depends on the
        /// registry.
        /// </summary>
        public static ComputerRegistration Create()
        {
            var registration = new ComputerRegistration
                               {
                                   Name = Environment.MachineName,
                                   Created = DateTime.Now,
                                   Description = "",
                                   Modified = DateTime.Now,
                                   Guid = Guid.NewGuid()
                               };

            // The key is opened writable, which under LocalMachine needs enough rights for the
            // registry API not to throw.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Agent", true);

            if (key == null)
            {
                // On the first run the key is created and the freshly generated Guid is stored, so
                // this registration keeps it.
                key = Registry.LocalMachine.CreateSubKey(@"Software\Agent", RegistryKeyPermissionCheck.ReadWriteSubTree);
                // SetValue stores the Guid as its string form, which is what Guid.Parse reads back
                // on later calls.
                key.SetValue("ComputerId", registration.Guid);
            }
            else
            {
                // The generated Guid is replaced here. The ComputerId value must exist and hold
                // text that Guid.Parse accepts.
                registration.Guid = Guid.Parse(key.GetValue("ComputerId").ToString());
            }
            return registration;
        }

        public static string GetAddress()
        {
            // For each qualifying interface, the unicast address with the shortest text form is
            // taken, and OrderBy keeps ties in their original order. The first such address across
            // interfaces, in enumeration order, is returned as a string.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up)
                .Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                .Where(n => !(n.GetIPProperties().GatewayAddresses.Count == 0))
                .Select(n => n.GetIPProperties().UnicastAddresses.OrderBy(c => c.Address.ToString().Length).FirstOrDefault()).Where(
                    address => address != null)
                .Select(address => address.Address.ToString()).FirstOrDefault();
        }
    }
}
