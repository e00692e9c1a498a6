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

	public int myFighterNum = 99;

	private bool haveHadTarget = false;

	private bool goingHome = false;

	private float myY;

	private bool canShoot = false;

	public void Start()
	{
		if ((bool)GameObject.Find("_GameLogic"))
		{
			GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			myY = rigidbody.position.y;
		}
	}

	public void FixedUpdate()
	{
		FighterLogic fighterLogic = this;
		if ((bool)GameLogic)
		{
			flyingtime += Time.deltaTime;
			if (flyingtime > 13f)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			if ((bool)myTarget)
			{
				Vector3 position = myTarget.transform.position;
				position.y = myY;
				Vector3 vector = position - rigidbody.position;
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(vector), Time.deltaTime);
				rigidbody.velocity = transform.forward * (float)20;
				float y = myY;
				Vector3 position2 = rigidbody.position;
				float num = (position2.y = y);
				Vector3 vector2 = (rigidbody.position = position2);
				if (!goingHome)
				{
					if (Vector3.Distance(rigidbody.position, position) < 35f)
					{
						Transform[] array = shootFrom;
						Transform transform = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, UnityEngine.Random.Range(0, 3))];
						Vector3 position3 = myTarget.position;
						if (myTarget.gameObject.tag == "enemy")
						{
							position3.y = position3.y + 1f;
						}
						Vector3 vector3 = position3 - transform.position;
						UnityEngine.Object.Instantiate(myMBlast, transform.position, transform.rotation);
						Transform transform2 = (Transform)UnityEngine.Object.Instantiate(myProjectile, transform.position, Quaternion.LookRotation(vector3));
						FighterBulletLogic fighterBulletLogic = (FighterBulletLogic)transform2.gameObject.GetComponent("FighterBulletLogic");
						fighterBulletLogic.myDamage = checked(fighterBulletLogic.myDamage + fighterLogic.GameLogic.waveNum * 2);
						Physics.IgnoreCollision((Collider)Boo.Lang.Runtime.RuntimeServices.Coerce(transform2.collider, typeof(Collider)), (Collider)Boo.Lang.Runtime.RuntimeServices.Coerce(collider, typeof(Collider)));
						if ((bool)myShootAudio && GameManager.instance.can_sfx())
						{
							audio.clip = myShootAudio;
							audio.Play();
						}
					}
				}
				else
				{
					myTarget = null;
				}
			}
			else if (flyingtime < 3f)
			{
				fighterLogic.findTargets();
			}
			else
			{
				fighterLogic.findWayHome();
			}
		}
	}

	public void findTargets()
	{
		Vector3 position = rigidbody.position;
		position.y = 0.5f;
		Collider[] array = Physics.OverlapSphere(position, (float)60, targetMask.value);
		if (array.Length > 0)
		{
			if (myFighterNum < checked(Extensions.get_length(array) - 1))
			{
				myTarget = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, UnityEngine.Random.Range(myFighterNum, Extensions.get_length(array)))].transform;
			}
			else
			{
				myTarget = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, UnityEngine.Random.Range(0, Extensions.get_length(array)))].transform;
			}
			canShoot = true;
			haveHadTarget = true;
		}
	}

	public void findWayHome()
	{
		if (!goingHome)
		{
			GameObject[] array = GameObject.FindGameObjectsWithTag("fighterLaunch");
			if (array.Length > 0)
			{
				myTarget = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, UnityEngine.Random.Range((myFighterNum < checked(array.Length - 1)) ? myFighterNum : 0, array.Length))].transform;
				if ((bool)myTarget)
				{
					goingHome = true;
				}
			}
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if ((bool)myExplosion)
		{
			UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public void Main()
	{
	}
}
