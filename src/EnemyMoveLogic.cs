using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyMoveLogic : MonoBehaviour {
	public GameLogic GameLogic;
	public float mySpeed = 5;
	public Transform myFollower;
	private Vector3 relativePos;
	public int currentWP =0;
	private float myStuckTimer = 0;
// START
	IEnumerator Start () {
		GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		// set waypoint to 0
		currentWP =0;

			// move from one to the next
		for(int wp =0; wp <GameLogic.wayPoints.Count-1; wp++) { 
			currentWP = wp;
			var p0 = (Vector3)GameLogic.wayPoints[wp];
			var p1 = (Vector3)(GameLogic.wayPoints[wp+1]);
			float dist = Vector3.Distance(p0, p1); // get distance between two waypoints
			float u = 0.0f;
			while (u < 1.0f)
			{
				myStuckTimer = 0;
				while(myFollower && Vector3.Distance(transform.position, myFollower.position) > 5) { // push the tank plan if are following one
					myStuckTimer += Time.deltaTime;
					if(myStuckTimer > 15) Destroy(gameObject); // its been 15 secs so destroy
					yield return null;
				}

				transform.position = Vector3.Lerp(p0, p1, u); // move tank froward
				yield return null;
				u += mySpeed * Time.deltaTime / dist; //  shows next point
			}
			
			
			if(!myFollower && wp >1) Destroy(gameObject);
		}// end of for loop

		// delete tank at the end of the way
		yield return new WaitForSeconds(5);
		Destroy(gameObject);

	} //  end of start

	public void KillMe () {
		Destroy(gameObject);
	}

} // end of class
