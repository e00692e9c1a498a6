/*
 * A MonoBehaviour holding one level's version, owner, ID, name, upload flag, zoom, colour and raw
 * waypoint/component strings.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelShell : MonoBehaviour
{
	public void Main()
	{
		
	}
	public string lVersion;
	public string lOwner;
	public string lID;
	public string lName;
	public bool lUploaded;
	public float lZoom;
	public int lColor = 0;
	public string lWP;
	public string lMAP;
}
