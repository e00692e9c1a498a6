/*
 * Steers a fighter in a flat plane at its starting height. While it has no target and under 3
 * seconds have passed, it searches within 60 units. It flies toward whatever it picks and fires on
 * every physics step while within 35 units. After 3 seconds it looks for an object tagged
 * fighterLaunch instead. Nothing runs until Start has found the _GameLogic object, whose wave
 * number raises bullet damage. The fighter is destroyed after 13 seconds of flight or on any
 * collision.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class FighterLogic : MonoBehaviour
{
	public GameLogic GameLogic;

	public Transform[] shootFrom;

	public LayerMask targetMask = -1;

	public Transform myTarget;

	public Transform myProjectile;

	public Transform myMBlast;

	public Transform myExplosion;

	public AudioClip myShootAudio;

	public float flyingtime = 0f;

	/// <summary>
	/// Lower bound for the random pick among found targets and launchers. With the default 99, both
	/// searches use the full range unless more than 100 candidates are found.
	/// </summary>
	public int myFighterNum = 99;

	private bool haveHadTarget = false;

	private bool goingHome = false;

	/// <summary>
	/// Height recorded in Start. Steering and position are pinned to it every step.
	/// </summary>
	private float myY;

	private bool canShoot = false;

	public void Start()
	{
		if (GameObject.Find("_GameLogic"))
		{
			GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			myY = rigidbody.position.y;
		}
	}

	public void FixedUpdate()
	{
		if (GameLogic)
		{
			flyingtime += Time.deltaTime;
			if (flyingtime > 13f)
			{
				// Destroy takes effect at the end of the frame, so the rest of this step still
				// runs.
				UnityEngine.Object.Destroy(gameObject);
			}
			if (myTarget)
			{
				Vector3 targetPos = myTarget.transform.position;
				// The aim point and the fighter's own position both use myY, so it only turns and
				// moves horizontally. Lerp by Time.deltaTime turns it gradually instead of
				// snapping onto the target.
				targetPos.y = myY;
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetPos - rigidbody.position), Time.deltaTime);
				rigidbody.velocity = transform.forward * 20;
				Vector3 flightPos = rigidbody.position;
				flightPos.y = myY;
				rigidbody.position = flightPos;
				if (!goingHome)
				{
					// There is no cooldown: a projectile and muzzle blast are spawned on every
					// physics step while the target is within 35 units.
					if (Vector3.Distance(rigidbody.position, targetPos) < 35f)
					{
						// The integer Random.Range excludes its upper bound, so this picks index
						// 0, 1 or 2, and shootFrom needs at least three entries.
						Transform muzzle = shootFrom[UnityEngine.Random.Range(0, 3)];
						Vector3 aimPos = myTarget.position;
						if (myTarget.gameObject.tag == "enemy")
						{
							// Targets tagged enemy are aimed at 1 unit above their pivot.
							aimPos.y = aimPos.y + 1f;
						}
						Vector3 aimDir = aimPos - muzzle.position;
						UnityEngine.Object.Instantiate(myMBlast, muzzle.position, muzzle.rotation);
						Transform newBullet = (Transform)UnityEngine.Object.Instantiate(myProjectile, muzzle.position, Quaternion.LookRotation(aimDir));
						FighterBulletLogic fighterBulletLogic = (FighterBulletLogic)newBullet.gameObject.GetComponent("FighterBulletLogic");
						// Damage grows by 2 per wave, for example 100 + 5 * 2 = 110 at wave 5. The
						// checked block throws on int overflow.
						fighterBulletLogic.myDamage = checked(fighterBulletLogic.myDamage + GameLogic.waveNum * 2);
						// Without this, the new bullet could hit its own fighter, and both
						// OnCollisionEnter handlers would destroy them.
						Physics.IgnoreCollision(newBullet.collider, collider);
						if (myShootAudio && GameManager.instance.can_sfx())
						{
							audio.clip = myShootAudio;
							audio.Play();
						}
					}
				}
				else
				{
					// goingHome stays true, so findWayHome never picks another launcher. The
					// fighter keeps its last heading until the 13 second limit.
					myTarget = null;
				}
			}
			else if (flyingtime < 3f)
			{
				findTargets();
			}
			else
			{
				findWayHome();
			}
		}
	}

	public void findTargets()
	{
		Vector3 position = rigidbody.position;
		// The search sphere is centred at height 0.5 with radius 60 and filtered by targetMask,
		// whose default of -1 includes every layer.
		position.y = 0.5f;
		Collider[] targets = Physics.OverlapSphere(position, 60, targetMask.value);
		if (targets.Length > 0)
		{
			// Example: with 5 hits and myFighterNum 2, 2 < 4, so Range(2, 5) picks index 2, 3 or
			// 4. With myFighterNum 4 the whole array is used.
			if (myFighterNum < checked(targets.Length - 1))
			{
				myTarget = targets[UnityEngine.Random.Range(myFighterNum, targets.Length)].transform;
			}
			else
			{
				myTarget = targets[UnityEngine.Random.Range(0, targets.Length)].transform;
			}
			canShoot = true;
			haveHadTarget = true;
		}
	}

	public void findWayHome()
	{
		if (!goingHome)
		{
			GameObject[] launchers = GameObject.FindGameObjectsWithTag("fighterLaunch");
			if (launchers.Length > 0)
			{
				// Uses the same selection rule as findTargets, applied to launchers. The flag is
				// set only when a launcher was picked, so an empty result lets the next step try
				// again.
				myTarget = launchers[UnityEngine.Random.Range((myFighterNum < checked(launchers.Length - 1)) ? myFighterNum : 0, launchers.Length)].transform;
				if (myTarget)
				{
					goingHome = true;
				}
			}
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (myExplosion)
		{
			UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public void Main()
	{
	}
}
