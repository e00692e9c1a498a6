/*
 * Holds a map element's radius and number, and hides both selection markers on Start.
 */
using System;
using UnityEngine;

[Serializable]
public class mapElement : MonoBehaviour
{
	public float myRadius;
	public int myNum;
	public Transform mySelectionGood;
	public Transform mySelectionBad;

	private Vector3 myScreenPos;

	public mapElement()
	{
		// This radius applies unless the inspector sets another value.
		this.myRadius = 1.5f;
		this.myNum = -1;
	}

	public void Start()
	{
		mySelectionGood.gameObject.active = false;		
		mySelectionBad.gameObject.active = false;		
	}

	public void Main()
	{
	}
}
