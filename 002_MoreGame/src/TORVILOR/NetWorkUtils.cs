/*
 * Finds a local unicast IP address of the requested family by scanning every network interface.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace TORVILOR
{
	public class NetWorkUtils
	{
		/// <summary>
		/// Selects which address family GetIP looks for.
		/// </summary>
		public enum ADDRESSFAM
		{
			IPv4 = 0,
			IPv6 = 1
		}

		public static string GetIP(ADDRESSFAM Addfam = ADDRESSFAM.IPv4)
		{
			// Returns null when IPv6 is asked for but the OS lacks it.
			if (Addfam == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6)
			{
				return null;
			}
			// Stays empty if no address of that family is found.
			string result = string.Empty;
			NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
			foreach (NetworkInterface networkInterface in allNetworkInterfaces)
			{
				foreach (UnicastIPAddressInformation unicastAddress in networkInterface.GetIPProperties().UnicastAddresses)
				{
					if (Addfam == ADDRESSFAM.IPv4)
					{
						if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)
						{
							// Each match overwrites the previous one, so the result is the last
							// address found across all interfaces.
							result = unicastAddress.Address.ToString();
						}
					}
					else if (Addfam == ADDRESSFAM.IPv6 && unicastAddress.Address.AddressFamily == AddressFamily.InterNetworkV6)
					{
						result = unicastAddress.Address.ToString();
					}
				}
			}
			return result;
		}
	}
}
