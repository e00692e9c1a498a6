using System;
using System.Net.NetworkInformation;

public class SetupHS{
	// this machines hardware signature: its network card address as 00-1A-2B-...
	public static string SetUpTheHS(){
		foreach(NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()){
			byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
			if(nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length == 6)
				return BitConverter.ToString(mac);
		}
		return "00-00-00-00-00-00";
	}
}
