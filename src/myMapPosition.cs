/*
 * Stores a waypoint number for this position, which stays -1 until assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class myMapPosition : MonoBehaviour
{
	public int myWPnum;

	public myMapPosition()
	{
		myWPnum = -1;
	}

	public void Main()
	{
	}
}
