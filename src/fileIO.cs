using UnityEngine;
using System;
using System.Collections;

public class fileIO{
	// built in levels: a LevelShell on a scene object
	public static bool GOread(GameObject lobj, int num){
		LevelShell shell = (LevelShell)lobj.GetComponent("LevelShell");
		if(shell == null) return false;
		LevelDetails ld = new LevelDetails();
		ld.lID = UnityScript.Lang.UnityBuiltins.parseInt(shell.lID);
		ld.lFilename = lobj.name;
		ld.lVersion = shell.lVersion;
		ld.lName = shell.lName;
		ld.lOwner = shell.lOwner;
		ld.lSerial = shell.lOwner;
		ld.lUploaded = shell.lUploaded ? 1 : 0;
		ld.lZoom = (int)shell.lZoom;
		ld.lColor = shell.lColor;
		ld.lWaypoints = shell.lWP;
		ld.lMapElements = shell.lMAP;
		GameManager.s3Levels.Add(ld);
		return true;
	}

	// a level as the server sends it back: the fields it was uploaded with
	public static void wwwload(string data, string mine){
		LevelDetails ld = readLevel(data);
		if(ld != null) GameManager.s3Levels.Add(ld);
	}

	// a copy to save again, keeping its download count and date
	public static void wwwloadcopy(string data, string mine){
		LevelDetails ld = readLevel(data);
		if(ld == null) return;
		Hashtable fields = readFields(data);
		GameManager.temp_downloads = (string)(fields["downloads"] ?? "0");
		GameManager.temp_date = (string)(fields["leveldate"] ?? "");
		ld.lVersion = GameManager.levelversion;
		GameManager.s3Levels.Add(ld);
	}

	static Hashtable readFields(string data){
		Hashtable fields = new Hashtable();
		foreach(string pair in (data ?? "").Split('&')){
			int eq = pair.IndexOf('=');
			if(eq > 0) fields[WWW.UnEscapeURL(pair.Substring(0, eq))] = WWW.UnEscapeURL(pair.Substring(eq+1));
		}
		return fields;
	}

	static LevelDetails readLevel(string data){
		Hashtable f = readFields(data);
		if(f["levelid"] == null) return null;
		LevelDetails ld = new LevelDetails();
		ld.lID = UnityScript.Lang.UnityBuiltins.parseInt((string)f["levelid"]);
		ld.lFilename = "level_" + ld.lID;
		ld.lSerial = (string)f["userid"];
		ld.lOwner = (string)f["username"];
		ld.lName = (string)f["levelname"];
		ld.lUploaded = UnityScript.Lang.UnityBuiltins.parseInt((string)f["levelshow"]);
		ld.lColor = UnityScript.Lang.UnityBuiltins.parseInt((string)f["levelcolour"]);
		ld.lVersion = (string)f["levelversion"];
		ld.lZoom = UnityScript.Lang.UnityBuiltins.parseInt((string)f["levelzoom"]);
		ld.lFav = UnityScript.Lang.UnityBuiltins.parseInt((string)f["fav"]);
		ld.lBan = (string)f["ban"] == "1";
		ld.lWaypoints = readLines((string)f["ldata"], 2);
		ld.lMapElements = readLines((string)f["mdata"], 4);
		return ld;
	}

	// x@z lines (or x@z@rotation@name) to x,z|... ; a line of another shape is skipped
	static string readLines(string block, int parts){
		ArrayList items = new ArrayList();
		foreach(string line in (block ?? "").Split('\n')){
			string[] bits = line.Trim().Split('@');
			if(bits.Length == parts) items.Add(string.Join(",", bits));
		}
		return string.Join("|", (string[])items.ToArray(typeof(string)));
	}
}
