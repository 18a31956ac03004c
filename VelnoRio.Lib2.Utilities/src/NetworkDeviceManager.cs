/*
 * Collects NetworkDevice entries in one list that both the wildcard entry and the enumerated
 * adapters are appended to, and looks them up by id. GetNetworkDeviceList adds each interface that
 * reports IPv4 properties and returns the same list object it fills. Calls only add, never clear:
 * calling GetNetworkDeviceList twice holds each adapter twice, and GetNetworkDevice then returns
 * the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;

namespace VelnoRio.Lib2.Utilities
{
    public class NetworkDeviceManager
    {
        private List<NetworkDevice> devices;
        /// <summary>
        /// Compared case-insensitively by IsAnyDeviceSettingId and GetNetworkDevice.
        /// </summary>
        public static readonly string AnyDeviceID = "ZENMETIX_ANYDEVICE";
        //Default Costructor
        public NetworkDeviceManager()
        {
            devices = new List<NetworkDevice>();
        }
        /// <summary>
        /// Insert any device
        /// </summary>
        /// <param name="description"></param>
        public void AddAnyDeviceToList(string description)
        {
            devices.Add(NetworkDevice.GetEmptyAnyDevice(description));
        }
        /// <summary>
        /// Get a List of all network device
        /// </summary>
        /// <returns>Return a NetworkDevice List</returns>
        public List<NetworkDevice> GetNetworkDeviceList()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < nics.Length; i++)
            {
                IPAddress[] ipAddresses = new IPAddress[] { IPAddress.Parse("0.0.0.0") };
                if (nics[i].GetIPProperties().GetIPv4Properties() != null)
                {
                    //Prelevo l'indirizzo IP
                    if (nics[i].GetIPProperties().UnicastAddresses.Count > 0)
                    {
                        bool retrieved = false;
                        // The loop does not stop at the first hit, so the last IPv4 unicast
                        // address in the list wins; IPv6 entries are skipped.
                        for (int u = 0; u < nics[i].GetIPProperties().UnicastAddresses.Count; u++)
                        {
                            //Solo se è IP V4
                            if (nics[i].GetIPProperties().UnicastAddresses[u].Address.AddressFamily ==
                                System.Net.Sockets.AddressFamily.InterNetwork)
                            {
                                ipAddresses[0] = nics[i].GetIPProperties().UnicastAddresses[u].Address;
                                retrieved = true;
                            }
                        }
                        if (!retrieved)
                            //Se controllo non è stato possibilie impostare un indirizzo
                            ipAddresses[0] = IPAddress.Parse("0.0.0.0");
                    }

                    // PhysicalAddress.ToString gives hex digits without separators, e.g.
                    // 001122AABBCC.
                    NetworkDevice newDev = new NetworkDevice(
                        nics[i].Id,
                        nics[i].Description,
                        nics[i].Name,
                        nics[i].GetPhysicalAddress().ToString(),
                        ipAddresses);
                    devices.Add(newDev);
                }
           }//for
            // Returns the internal list itself, so a caller's changes to it affect later lookups.
            return devices;
        }
        /// <summary>
        /// Get a NetworkDevice via settingId
        /// </summary>
        /// <param name="settingId"></param>
        /// <returns></returns>
        public NetworkDevice GetNetworkDevice(string settingId)
        {
            if (devices.Count <= 0)
                return null;
            else
            {
                foreach (NetworkDevice device in devices)
                {
                    // Compare with ignoreCase true; a null settingId matches only a device whose
                    // SettingId is also null.
                    if (string.Compare(device.SettingId, settingId, true) == 0)
                        return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Ritorna True se la stringa passata è quella del Device Any
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsAnyDeviceSettingId(string id)
        {
            // Case-insensitive, so any casing of AnyDeviceID returns true; null returns false.
            if (string.Compare(id, AnyDeviceID, true) != 0)
                return false;
            return true;
        }
    }
}
