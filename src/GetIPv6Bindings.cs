using System.Linq;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Picks the address family for a server address, so that a client on an IPv6-only network connects
/// through the IPv6 address the resolver gives for the host.
/// </summary>
public static class GetIPv6Bindings
{
    /// <summary>
    /// ipAddress gets the address to connect to and addressFamily its family; both are left as they
    /// are when the host cannot be resolved.
    /// </summary>
    public static void getIPType(string serverIp, string serverPort, ref string ipAddress, ref AddressFamily addressFamily)
    {
        IPAddress[] addresses;
        IPAddress parsed;
        if (IPAddress.TryParse(serverIp, out parsed))
        {
            addresses = new IPAddress[] { parsed };
        }
        else
        {
            try
            {
                addresses = Dns.GetHostAddresses(serverIp);
            }
            catch (SocketException)
            {
                return;
            }
        }

        // IPv4 when there is one, otherwise the first IPv6 address.
        IPAddress address = addresses.FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork)
            ?? addresses.FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetworkV6);
        if (address != null)
        {
            ipAddress = address.ToString();
            addressFamily = address.AddressFamily;
        }
    }
}
