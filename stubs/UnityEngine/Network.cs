// Stands in for the Unity engine: the legacy Network class, as far as the game asks it: this machine's player,
// with its local IPv4 address.
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
	public static class Network
	{
		public static NetworkPlayer player
		{
			get { return new NetworkPlayer(LocalAddress()); }
		}

		private static string LocalAddress()
		{
			try
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					{
						continue;
					}
					foreach (UnicastIPAddressInformation info in ni.GetIPProperties().UnicastAddresses)
					{
						if (info.Address.AddressFamily == AddressFamily.InterNetwork)
						{
							return info.Address.ToString();
						}
					}
				}
			}
			catch (NetworkInformationException)
			{
			}
			return "127.0.0.1";
		}
	}

	public struct NetworkPlayer
	{
		private readonly string m_IpAddress;

		internal NetworkPlayer(string ipAddress)
		{
			m_IpAddress = ipAddress;
		}

		public string ipAddress
		{
			get { return m_IpAddress ?? "0.0.0.0"; }
		}
	}
}
