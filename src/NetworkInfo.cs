using System.Linq;
using System.Net.NetworkInformation;

public static class NetworkInfo
{
	/// <summary>
	/// The hardware address of the first working network interface that is not the loopback, as
	/// hex digits; empty when there is none.
	/// </summary>
	public static string GetMacAddress()
	{
		NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
			n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
		return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
	}
}
