/*
 * Builds a preview of the level selected in GameManager.levelToPlay. It places map elements, road
 * joints and straight road pieces along the waypoints, with the cpu and bluetooth models at the
 * two ends of the road. Awake builds the preview once if a level is set, and Update rebuilds it
 * whenever levelToPlay changes. Each rebuild destroys the three parent objects from the last
 * preview and creates fresh ones. Every placed piece is parented to one of them, so old pieces go
 * with their parents. The parents are then shifted by GameManager.camCenter, and the camera size
 * comes from GameManager.camBounds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class MenuLogic : MonoBehaviour
{
	public Transform Gravel_Road_Straight;

	public Transform Gravel_Road_Circle;

	public Transform[] style1_objects;

	public Transform cpu;

	public Transform bluetooth;

	public Transform mapElementParent;

	public Transform roadElementParent;

	public Transform roadElementParentC;

	public Transform mapE;

	public Transform roadE;

	public int selectedLevel = 0;

	/// <summary>
	/// Holds Vector3 waypoints parsed in showLevel. It is only cleared and refilled when the new
	/// level has more than two waypoint entries.
	/// </summary>
	public UnityScript.Lang.Array wayPoints = new UnityScript.Lang.Array();

	public UnityScript.Lang.Array newWayPoints = new UnityScript.Lang.Array();

	public Camera myCamera;

	public GameBoardHelp board;

	private string[] wp;

	private string[] mp;

	private ArrayList roadArrayBits = new ArrayList();

	public void Awake()
	{
		// Time.timeScale persists across scene loads, so it is reset here so the menu runs at
		// normal speed.
		Time.timeScale = 1f;
		GameManager.temp_date = "";
		if (GameManager.levelToPlay > -1)
		{
			myCamera = GameObject.FindWithTag("boardCamera").camera;
			selectedLevel = GameManager.levelToPlay;
			showLevel();
		}
	}

	public void Update()
	{
		if (selectedLevel != GameManager.levelToPlay && GameManager.levelToPlay > -1)
		{
			selectedLevel = GameManager.levelToPlay;
			showLevel();
		}
	}

	public void showLevel()
	{
		LevelDetails level = (LevelDetails)GameManager.s3Levels[selectedLevel];
		board.swapMaterial(level.lColor);
		if (roadElementParent)
		{
			UnityEngine.Object.Destroy(roadElementParent.gameObject);
		}
		if (roadElementParentC)
		{
			UnityEngine.Object.Destroy(roadElementParentC.gameObject);
		}
		if (mapElementParent)
		{
			UnityEngine.Object.Destroy(mapElementParent.gameObject);
		}
		// roadE is instantiated twice. One parent holds the joints; roadElementParentC holds the
		// straight pieces and carries the boundsMaker used later.
		roadElementParent = (Transform)UnityEngine.Object.Instantiate(roadE, Vector3.zero, Quaternion.identity);
		roadElementParentC = (Transform)UnityEngine.Object.Instantiate(roadE, Vector3.zero, Quaternion.identity);
		mapElementParent = (Transform)UnityEngine.Object.Instantiate(mapE, Vector3.zero, Quaternion.identity);
		// An empty string becomes a single empty entry. The parsers below skip it because it
		// splits into one field, not four or two.
		if (Extensions.get_length(level.lWaypoints) > 0)
		{
			wp = level.lWaypoints.Split('|');
		}
		else
		{
			wp = new string[1] { "" };
		}
		if (Extensions.get_length(level.lMapElements) > 0)
		{
			mp = level.lMapElements.Split('|');
		}
		else
		{
			mp = new string[1] { "" };
		}
		if (mp.Length > 0)
		{
			for (int i = 0; i < mp.Length; i = checked(i + 1))
			{
				// Each map entry has the form x,z,rotationY,name. For example, 12.5,-3,90,Tree is
				// placed at (12.5, 0, -3), turned 90 degrees.
				string[] fields = mp[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(mp, i)].Split(',');
				if (fields.Length != 4)
				{
					continue;
				}
				if (fields.Length == 4)
				{
					string lastChar = fields[fields.Length - 1].Substring(checked(Extensions.get_length(fields[3]) - 1), 1);
					// A trailing carriage return (code 13) is cut from the name so it can match a
					// prefab name exactly.
					if (Convert.ToInt32(lastChar[0]) == 13)
					{
						fields[fields.Length - 1] = fields[fields.Length - 1].Substring(0, checked(Extensions.get_length(fields[fields.Length - 1]) - 1));
					}
					// Only the first prefab in style1_objects whose name equals the field is
					// placed. Names with no match place nothing.
					for (int j = 0; j < style1_objects.Length; j = checked(j + 1))
					{
						string elementName = fields[fields.Length - 1];
						if (!(elementName == style1_objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(style1_objects, j)].name))
						{
							continue;
						}
						Vector3 position = new Vector3(UnityBuiltins.parseFloat(fields[0]), 0f, UnityBuiltins.parseFloat(fields[1]));
						Transform element = (Transform)UnityEngine.Object.Instantiate(style1_objects[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(style1_objects, j)], position, Quaternion.identity);
						// The placement markers, the mapElement component and the collider are
						// removed, so the copy only serves as a visual.
						element.transform.Find("placementBad").renderer.enabled = false;
						element.transform.Find("placementGood").renderer.enabled = false;
						UnityEngine.Object.Destroy(element.GetComponent("mapElement"));
						UnityEngine.Object.Destroy(element.transform.Find("placementBad").gameObject);
						UnityEngine.Object.Destroy(element.transform.Find("placementGood").gameObject);
						UnityEngine.Object.Destroy(element.collider);
						Vector3 localEulerAngles = element.transform.localEulerAngles;
						localEulerAngles.y = UnityBuiltins.parseInt(fields[2]);
						element.transform.localEulerAngles = localEulerAngles;
						element.parent = mapElementParent;
						break;
					}
				}
			}
		}
		// Entries that don't split into exactly two comma fields are skipped. Waypoints sit at
		// height 1 until the pieces below set their own heights.
		if (wp.Length > 2)
		{
			wayPoints.Clear();
			for (int k = 0; k < wp.Length; k = checked(k + 1))
			{
				string[] coords = wp[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(wp, k)].Split(',');
				if (coords.Length == 2)
				{
					Vector3 item = new Vector3(UnityBuiltins.parseFloat(coords[0]), 1f, UnityBuiltins.parseFloat(coords[1]));
					wayPoints.Add(item);
				}
			}
		}
		// Each straight piece is raised 0.0005 above the previous one, so overlapping road pieces
		// never share a height. For example, the third segment sits at 0.002.
		float roadHeight = 0.001f;
		// For n waypoints this places n-1 joints and n-1 straights. The last waypoint gets the cpu
		// model instead of a joint.
		for (int l = 0; l < checked(wayPoints.Count - 1); l = checked(l + 1))
		{
			Transform joint = (Transform)UnityEngine.Object.Instantiate(Gravel_Road_Circle, (Vector3)wayPoints[l], Quaternion.identity);
			Vector3 position2 = joint.transform.position;
			position2.y = 0.02f;
			joint.transform.position = position2;
			UnityEngine.Object.Destroy(joint.collider);
			joint.parent = roadElementParent;
			// A straight piece starts at its waypoint, scaled along z and turned to face the next
			// waypoint. For example, points 20 apart give 20 / 10 * 0.314 = 0.628 z scale.
			float segmentLength = Vector3.Distance((Vector3)wayPoints[l], (Vector3)wayPoints[checked(l + 1)]) / 10f;
			Transform road = (Transform)UnityEngine.Object.Instantiate(Gravel_Road_Straight, (Vector3)wayPoints[l], Quaternion.identity);
			UnityEngine.Object.Destroy(road.collider);
			Vector3 position3 = road.transform.position;
			position3.y = roadHeight;
			road.transform.position = position3;
			Vector3 localScale = road.transform.localScale;
			localScale.z = segmentLength * 0.314f;
			road.transform.localScale = localScale;
			Vector3 nextPoint = (Vector3)wayPoints[checked(l + 1)];
			nextPoint.y = 0.01f;
			road.transform.LookAt(nextPoint);
			roadHeight += 0.0005f;
			road.parent = roadElementParentC;
		}
		// The cpu model sits on the last waypoint facing the second-to-last one. This needs at
		// least two waypoints. Zeroing the x rotation keeps it upright when the heights differ.
		Transform cpuInstance = (Transform)UnityEngine.Object.Instantiate(cpu, (Vector3)wayPoints[checked(wayPoints.Count - 1)], Quaternion.identity);
		UnityRuntimeServices.Invoke(cpuInstance.transform, "LookAt", new object[1] { wayPoints[checked(wayPoints.Count - 2)] }, typeof(MonoBehaviour));
		Vector3 localEulerAngles2 = cpuInstance.transform.localEulerAngles;
		localEulerAngles2.x = 0;
		cpuInstance.transform.localEulerAngles = localEulerAngles2;
		cpuInstance.parent = mapElementParent;
		// The bluetooth model sits on the first waypoint facing the second, with its x rotation
		// zeroed the same way.
		Transform bluetoothInstance = (Transform)UnityEngine.Object.Instantiate(bluetooth, (Vector3)wayPoints[0], Quaternion.identity);
		UnityRuntimeServices.Invoke(bluetoothInstance.transform, "LookAt", new object[1] { wayPoints[1] }, typeof(MonoBehaviour));
		Vector3 localEulerAngles3 = bluetoothInstance.transform.localEulerAngles;
		localEulerAngles3.x = 0;
		bluetoothInstance.transform.localEulerAngles = localEulerAngles3;
		bluetoothInstance.parent = mapElementParent;
		((boundsMaker)roadElementParentC.GetComponent("boundsMaker")).makeBounds();
		// camBounds is raised to at least 30, so a small map still gets an orthographic size of
		// 30.
		if (GameManager.camBounds < 30)
		{
			GameManager.camBounds = 30f;
		}
		// All three parents start at the origin and are moved by the negative of camCenter on x
		// and z, leaving y as it is. For example, camCenter (10, 0, -4) moves each parent to (-10,
		// 0, 4).
		Vector3 position4 = roadElementParent.position;
		position4.z = roadElementParent.position.z - GameManager.camCenter.z;
		roadElementParent.position = position4;
		Vector3 position5 = roadElementParent.position;
		position5.x = roadElementParent.position.x - GameManager.camCenter.x;
		roadElementParent.position = position5;
		Vector3 position6 = roadElementParentC.position;
		position6.z = roadElementParentC.position.z - GameManager.camCenter.z;
		roadElementParentC.position = position6;
		Vector3 position7 = roadElementParentC.position;
		position7.x = roadElementParentC.position.x - GameManager.camCenter.x;
		roadElementParentC.position = position7;
		Vector3 position8 = mapElementParent.position;
		position8.z = mapElementParent.position.z - GameManager.camCenter.z;
		mapElementParent.position = position8;
		Vector3 position9 = mapElementParent.position;
		position9.x = mapElementParent.position.x - GameManager.camCenter.x;
		mapElementParent.position = position9;
		// orthographicSize is half the camera's vertical view, so the visible height is twice
		// camBounds.
		myCamera.orthographicSize = GameManager.camBounds;
	}

	public void Main()
	{
	}
}
