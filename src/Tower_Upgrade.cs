using UnityEngine;

[System.Serializable]
public class Tower_Upgrade : MonoBehaviour {
	public TextMesh countdownText;

	// shows the seconds left on an upgrade, 0 hides it
	public void change_mesh(int num) {
		renderer.enabled = (num > 0);
		countdownText.text = (num > 0) ? ""+num : "";
	}
}
