using UnityEngine;

[System.Serializable]
public class a_userLevelDetails
{
	public int lID;
	public string lName;
	public string lOwner;
	public Texture2D lThumbnail;
}
