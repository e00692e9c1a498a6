/*
 * Draws a fixed two-point beam with end lights from a tower's firing point to 2 units above its
 * target, placed once in Start. It removes itself after myLifeSpan seconds, or as soon as the
 * target, firing point or owner is gone.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class HealthLogic : MonoBehaviour
{
	public Transform myTarget;

	public Vector3 myTposition;

	public Transform myShootFrom;

	public float myLifeSpan = 3f;

	private float myLife = 0f;

	public TowerLogic myOwner;

	public LineRenderer lr;

	public Transform lightStart;

	public Transform lightEnd;

	public void Start()
	{
		if (myTarget)
		{
			// The target position is captured only here, so the beam does not follow a moving
			// target.
			myTposition = myTarget.position;
			myTposition.y = myTposition.y + 2f;
			lr.SetVertexCount(2);
			lr.SetPosition(0, myShootFrom.position);
			lr.SetPosition(1, myTposition);
			lightStart.position = myShootFrom.position;
			lightEnd.position = myTposition;
		}
	}

	public void FixedUpdate()
	{
		if (myTarget && myShootFrom)
		{
			// myLife only advances while the owner exists. A missing owner destroys the beam at
			// once.
			if (myLife < myLifeSpan && myOwner)
			{
				myLife += Time.deltaTime;
			}
			else
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void Main()
	{
	}
}
