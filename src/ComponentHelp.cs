/*
 * A MonoBehaviour with no state and only an empty Main method.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ComponentHelp : MonoBehaviour
{
	
	public void Main()
	{
		
	}

}
