using UnityEngine;

public class CheckHS{
	// a registration stored for another machine is no registration: back to _Register
	public static void DoCheckHS(){
		if(DHS.GetMac(PlayerPrefs.GetString("userid"), SetupHS.SetUpTheHS(), string.Empty) == 0)
			GameManager.iWoz = "";
	}
}
