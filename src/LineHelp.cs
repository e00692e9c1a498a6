/*
 * An empty behaviour component with no fields or logic of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class LineHelp : MonoBehaviour
{
	public LineHelp()
	{
	}

	public void Main()
	{
	}
}
