namespace FG.Common
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using UnityEngine;

    public static class NetworkUtility
    {
        public static bool IsInSameSubnet(IPAddress address, IPAddress address2, IPAddress subnetMask)
        {
            IPAddress network1 = GetNetworkAddress(address, subnetMask);
            IPAddress network2 = GetNetworkAddress(address2, subnetMask);

            // Both addresses are masked with the same mask, so the mask must have the same address
            // family as each address, or GetNetworkAddress throws.
            return network1.Equals(network2);
        }

        private static IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Get LAN IP address of host - can differ from the local host's IP if using a virtual network adapter etc. (e.g. Radmin)
        /// </summary>
        public static IPAddress GetLocalIPAddress()
        {
            IPAddress ipAddr = IPAddress.None;

            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
            {
                // A UDP connect sends no packets. It only makes the OS pick the outgoing
                // interface, whose address is then read from LocalEndPoint. If no route exists,
                // Connect throws rather than returning None.
                socket.Connect("8.8.8.8", 65530);
                IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                return endPoint?.Address;
            }
        }

        /// <summary>
        /// Get local DNS name
        /// </summary>
        public static string GetDNSName() 
        {
            string sDNSName = Dns.GetHostName();
            if (string.IsNullOrEmpty(sDNSName))
                Debug.LogError("NetworkUtility.GetDNSName() has a null/empty DNS name!");
            else if (sDNSName.ToLower().Equals("localhost")) 
                Debug.LogError("NetworkUtility.GetDNSName() ATTENTION - DNS Name has been defined as localhost - Make sure this is what you expect!");
            return sDNSName;
        }

        /// <summary>
        /// Returns boolean to identify if an IPv4 address is valid.
        /// </summary>
        /// <param name="ipAddr">IPv4 Address to validate</param>
        public static bool isValidIPV4Address(string ipAddr)
        {
            bool isValid = false;

            // Also check to see if the address is theoretically valid
            // Make sure the string can be split into 4 octets
            if (ipAddr.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Length == 4)
            {
                if (IPAddress.TryParse(ipAddr, out IPAddress sAddress))
                    isValid = true;
            }
            return isValid;
        }


        private static bool _isPrivateIP(IPAddress myIPAddress)
        {
            if (myIPAddress.AddressFamily == AddressFamily.InterNetwork)
            {
                byte[] ipBytes = myIPAddress.GetAddressBytes();
                // 10.0.0.0/8 (10.0.0.0 - 10.255.255.255) RFC1918
                // FIRST OCTET = 10
                if (ipBytes[0] == 10)
                {
                    return true;
                }

                // 172.16.0.0/12 (172.16.0.0 - 172.31.255.255) RFC1918
                // FIRST OCTET = 172
                // SECOND OCTET is between 16-31 (inclusive)
                if (ipBytes[0] == 172 && (ipBytes[1] >= 16 && ipBytes[1] <= 31))
                {
                    return true;
                }

                // 172.24.x.x is always treated as private
                if (ipBytes[0] == 172 && ipBytes[1] == 24)
                {
                    return true;

                }

                // 192.168.0.0/16 (192.168.0.0 - 192.168.255.255) RFC1918
                // FIRST OCTET = 192
                // SECOND OCTET = 168
                if ((ipBytes[0] == 192) && (ipBytes[1] == 168))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
