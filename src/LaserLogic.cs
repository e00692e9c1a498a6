/*
 * Keeps a beam from a tower's firing point to its target and applies damage on every physics step
 * while it lasts. On difficulty 2, a line-of-sight check in Start and on each step can cancel the
 * shot. The beam also ends when its lifetime runs out, the target leaves myRadius, or the target
 * has no EnemyLogic. Ending stops the owner's looping sound and removes the object.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class LaserLogic : MonoBehaviour
{
	public Transform myTarget;

	public Transform myShootFrom;

	public float mySpeed = 10f;

	public float myDamage = 0f;

	public float myRadius = 0f;

	public float myLifeSpan = 3f;

	private float myLife = 0f;

	public TowerLogic myOwner;

	public LineRenderer lr;

	public float myDistance = 0f;

	public Transform lightStart;

	public Transform lightEnd;

	private EnemyLogic enemy;

	public AudioClip myAudio;

	private bool oktoshoot = true;

	private RaycastHit hit;

	public void Start()
	{
		if (myTarget && myShootFrom)
		{
			if (GameManager.gameDifficulty == 2)
			{
				Vector3 position = myTarget.position;
				position.y = position.y + 2;
				// The linecast aims 2 units above the target. Hitting anything whose root
				// transform is not myTarget counts as blocked. Clearing myTarget sends the first
				// FixedUpdate into the teardown branch.
				if (Physics.Linecast(myShootFrom.position, position, out hit) && hit.transform.root != myTarget)
				{
					oktoshoot = false;
					myTarget = null;
				}
			}
			if (myTarget)
			{
				lr.SetVertexCount(2);
				lightStart.position = myShootFrom.position;
				lightEnd.position = myShootFrom.position;
				// Stays null if the target has no EnemyLogic, which ends the beam on the first
				// step.
				enemy = (EnemyLogic)myTarget.gameObject.GetComponent("EnemyLogic");
			}
		}
	}

	public void FixedUpdate()
	{
		if (myTarget && myShootFrom)
		{
			if (GameManager.gameDifficulty == 2)
			{
				Vector3 position = myTarget.position;
				position.y = position.y + 2;
				if (Physics.Linecast(myShootFrom.position, position, out hit) && hit.transform.root != myTarget)
				{
					// Nothing sets oktoshoot back to true, so one blocked check ends the beam on
					// this same step.
					oktoshoot = false;
				}
			}
			myDistance = Vector3.Distance(myShootFrom.position, myTarget.position);
			// myLife only advances while firing, so myLifeSpan counts firing time.
			if (myLife < myLifeSpan && myDistance < myRadius && enemy && oktoshoot)
			{
				if (myAudio && !myOwner.gameObject.audio.isPlaying && GameManager.instance.can_sfx())
				{
					myOwner.gameObject.audio.clip = myAudio;
					// The sound is set to loop, which is why both teardown branches reset loop to
					// false after stopping it.
					myOwner.gameObject.audio.loop = true;
					myOwner.gameObject.audio.Play();
				}
				lr.SetPosition(0, myShootFrom.position);
				Vector3 beamEnd = myTarget.position;
				beamEnd.y = beamEnd.y + 1f;
				lr.SetPosition(1, beamEnd);
				lightStart.position = myShootFrom.position;
				lightEnd.position = beamEnd;
				// Damage per physics step is myDamage / 15, clamped to 1..1000 and truncated. For
				// example, 60 gives 4 per step, and anything under 30 gives 1.
				enemy.StartCoroutine_Auto(enemy.ApplyDamage(checked((int)Mathf.Clamp(myDamage / 15f, 1f, 1000)), myOwner));
				myLife += Time.deltaTime;
			}
			else
			{
				if (myOwner)
				{
					myOwner.gameObject.audio.Stop();
					myOwner.gameObject.audio.loop = false;
				}
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else
		{
			if (myOwner)
			{
				myOwner.gameObject.audio.Stop();
				myOwner.gameObject.audio.loop = false;
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void Main()
	{
	}
}
