/*
 * Drives a flame particle effect fired by a tower. While both target and owner exist, it keeps the
 * owner's sound playing. Emission stops once the flame is older than 2 seconds, the target is
 * beyond myRadius, or either reference is gone. The object removes itself once no particles remain
 * after its first second. Each particle hitting an enemy-tagged object applies a slice of the
 * damage.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class FlameLogic : MonoBehaviour
{
	public Transform myTarget;

	public Transform myShootFrom;

	public float mySpeed = 10f;

	public float myDamage = 0f;

	public float myRadius = 0f;

	public float myLifeSpan = 3f;

	private float myLife = 0f;

	public TowerLogic myOwner;

	public float myDistance = 0f;

	public Transform lightStart;

	public ParticleAnimator myParticles;

	public AudioClip myAudio;

	public void FixedUpdate()
	{
		// myLife advances every step, even after emission has stopped.
		myLife += Time.deltaTime;
		if (myTarget && myOwner)
		{
			if (myAudio && !myOwner.gameObject.audio.isPlaying && GameManager.instance.can_sfx())
			{
				myOwner.gameObject.audio.clip = myAudio;
				myOwner.gameObject.audio.Play();
			}
			myDistance = Vector3.Distance(myShootFrom.position, myTarget.position);
			if (myLife > 2f || myDistance > myRadius)
			{
				// The emit check makes this shutdown run once, so the light is destroyed only
				// once.
				if (base.gameObject.particleEmitter.emit)
				{
					base.gameObject.particleEmitter.emit = false;
					myOwner.gameObject.audio.Stop();
					UnityEngine.Object.Destroy(lightStart.gameObject);
				}
			}
		}
		else
		{
			if (base.gameObject.particleEmitter.emit)
			{
				base.gameObject.particleEmitter.emit = false;
				if (myOwner)
				{
					myOwner.gameObject.audio.Stop();
				}
				UnityEngine.Object.Destroy(lightStart.gameObject);
			}
		}
		// Requiring myLife > 1 keeps the effect alive at the start, when particleCount can still
		// be zero.
		if (base.particleEmitter.particleCount < 1 && myLife > 1f)
		{
			if (myOwner)
			{
				myOwner.gameObject.audio.Stop();
			}
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void OnParticleCollision(GameObject other)
	{
		if (other.tag == "enemy")
		{
			EnemyLogic enemyLogic = (EnemyLogic)other.gameObject.GetComponent("EnemyLogic");
			// Each particle hit deals myDamage / 9, clamped to 1..1000 and truncated. For example,
			// 45 gives 5 and 4 gives 1.
			enemyLogic.StartCoroutine_Auto(enemyLogic.ApplyDamage(checked((int)Mathf.Clamp(myDamage / 9f, 1f, 1000)), myOwner));
		}
	}

	public void Main()
	{
	}
}
