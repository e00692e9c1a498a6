/*
 * Pulls a money object toward the CPU object each physics step while it faces the lookat object,
 * and destroys it within 3 units. Start looks up its references by name only when _GameLogic
 * exists; without a cpu the object destroys itself on its first step.
 */
using UnityEngine;

[System.Serializable]
public class Money : MonoBehaviour
{
	
	public Transform cpu;
	public GameLogic GameLogic;
	public ParticleEmitter myTrail;
	public Transform board;
	public float smoothTime = 0.3f;
	 private float yVelocity = 0.0f;
	
	public void Start()
	{
		if(GameManager.opt_visualfx && GameManager.instance.fps < GameManager.fps_threshold)
			myTrail.emit = false;
		if(GameObject.Find("_GameLogic"))
		{
				this.GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
				this.cpu = GameObject.Find("CPU(Clone)").transform;
			this.board = GameObject.Find("lookat").transform;
	}
	}
	
	 public void FixedUpdate () {
	       if (cpu)
	       {
	       	transform.LookAt(board, Vector3.up);
	       	// The factor is 2/gameTimeMultiplyer per second, so with multiplier 1 and a 0.02 s
	       	// step it closes 4% of the gap.
	       	transform.position = Vector3.Lerp( transform.position, cpu.position, Time.deltaTime * (2 / this.GameLogic.gameTimeMultiplyer) );
	       	Vector3 position = transform.position;
	       	position.y = 2f;
	       	transform.position = position;
	       	
	       	if(Vector3.Distance(transform.position, cpu.position) < 3)
	       	{
	       		transform.DetachChildren();
	       		myTrail.emit = false;
	       	Destroy(this.gameObject);
	       	}
	    }
	    else
	    Destroy(this.gameObject);
	}
}
