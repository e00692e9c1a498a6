using System;

public class DHS{
	// non zero only when the registration id was issued for this hardware signature
	public static int GetMac(string userid, string signature, string x){
		string mac = signature.Replace("-", string.Empty);
		if(userid == null || mac.Length == 0) return 0;
		return (userid.ToUpper().IndexOf(mac.ToUpper()) > -1) ? 1 : 0;
	}
}
