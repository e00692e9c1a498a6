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

	public UnityScript.Lang.Array wayPoints = new UnityScript.Lang.Array();

	public UnityScript.Lang.Array newWayPoints = new UnityScript.Lang.Array();

	public Camera myCamera;

	public GameBoardHelp board;

	private string[] wp;

	private string[] mp;

	private ArrayList roadArrayBits = new ArrayList();

	public void Awake()
	{
		MenuLogic me = this;
		Time.timeScale = 1f;
		GameManager.temp_date = "";
		if (GameManager.levelToPlay > -1)
		{
			myCamera = GameObject.FindWithTag("boardCamera").camera;
			selectedLevel = GameManager.levelToPlay;
			me.showLevel();
		}
	}

	public void Update()
	{
		MenuLogic me = this;
		if (selectedLevel != GameManager.levelToPlay && GameManager.levelToPlay > -1)
		{
			selectedLevel = GameManager.levelToPlay;
			me.showLevel();
		}
	}

	public void showLevel()
	{
		LevelDetails mL = (LevelDetails)GameManager.s3Levels[selectedLevel];
		board.swapMaterial(mL.lColor);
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
		roadElementParent = (Transform)UnityEngine.Object.Instantiate(roadE, Vector3.zero, Quaternion.identity);
		roadElementParentC = (Transform)UnityEngine.Object.Instantiate(roadE, Vector3.zero, Quaternion.identity);
		mapElementParent = (Transform)UnityEngine.Object.Instantiate(mapE, Vector3.zero, Quaternion.identity);
		if (Extensions.get_length(mL.lWaypoints) > 0)
		{
			wp = mL.lWaypoints.Split('|');
		}
		else
		{
			wp = new string[1] { "" };
		}
		if (Extensions.get_length(mL.lMapElements) > 0)
		{
			mp = mL.lMapElements.Split('|');
		}
		else
		{
			mp = new string[1] { "" };
		}
		if (mp.Length > 0)
		{
			int num = style1_objects.Length;
			for (int i = 0; i < mp.Length; i = checked(i + 1))
			{
				string[] array = mp;
				string[] array2 = array[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array, i)].Split(',');
				int num2 = array2.Length;
				if (num2 != 4)
				{
					continue;
				}
				if (array2.Length == 4)
				{
					string text = array2[array2.Length - 1].Substring(checked(Extensions.get_length(array2[3]) - 1), 1);
					int num3 = Convert.ToInt32(text[0]);
					if (num3 == 13)
					{
						array2[array2.Length - 1] = array2[array2.Length - 1].Substring(0, checked(Extensions.get_length(array2[array2.Length - 1]) - 1));
					}
					for (int j = 0; j < num; j = checked(j + 1))
					{
						string text2 = array2[array2.Length - 1];
						Transform[] array3 = style1_objects;
						if (!(text2 == array3[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array3, j)].name))
						{
							continue;
						}
						Vector3 position = new Vector3(UnityBuiltins.parseFloat(array2[0]), 0f, UnityBuiltins.parseFloat(array2[1]));
						Transform[] array4 = style1_objects;
						Transform transform = (Transform)UnityEngine.Object.Instantiate(array4[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array4, j)], position, Quaternion.identity);
						transform.transform.Find("placementBad").renderer.enabled = false;
						transform.transform.Find("placementGood").renderer.enabled = false;
						UnityEngine.Object.Destroy(transform.GetComponent("mapElement"));
						UnityEngine.Object.Destroy(transform.transform.Find("placementBad").gameObject);
						UnityEngine.Object.Destroy(transform.transform.Find("placementGood").gameObject);
						UnityEngine.Object.Destroy(transform.collider);
						int num4 = UnityBuiltins.parseInt(array2[2]);
						Vector3 localEulerAngles = transform.transform.localEulerAngles;
						localEulerAngles.y = num4;
						transform.transform.localEulerAngles = localEulerAngles;
						transform.parent = mapElementParent;
						break;
					}
				}
			}
		}
		if (wp.Length > 2)
		{
			wayPoints.Clear();
			for (int k = 0; k < wp.Length; k = checked(k + 1))
			{
				string[] array5 = wp;
				string[] array6 = array5[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(array5, k)].Split(',');
				if (array6.Length == 2)
				{
					Vector3 item = new Vector3(UnityBuiltins.parseFloat(array6[0]), 1f, UnityBuiltins.parseFloat(array6[1]));
					wayPoints.Add(item);
				}
			}
		}
		float num5 = 0.001f;
		for (int l = 0; l < checked(wayPoints.Count - 1); l = checked(l + 1))
		{
			Transform transform2 = (Transform)UnityEngine.Object.Instantiate(Gravel_Road_Circle, (Vector3)wayPoints[l], Quaternion.identity);
			float num6 = 0.02f;
			Vector3 position2 = transform2.transform.position;
			position2.y = num6;
			transform2.transform.position = position2;
			UnityEngine.Object.Destroy(transform2.collider);
			transform2.parent = roadElementParent;
			float num7 = Vector3.Distance((Vector3)wayPoints[l], (Vector3)wayPoints[checked(l + 1)]) / 10f;
			Transform transform3 = (Transform)UnityEngine.Object.Instantiate(Gravel_Road_Straight, (Vector3)wayPoints[l], Quaternion.identity);
			UnityEngine.Object.Destroy(transform3.collider);
			float num8 = num5;
			Vector3 position3 = transform3.transform.position;
			position3.y = num8;
			transform3.transform.position = position3;
			float num9 = num7 * 0.314f;
			Vector3 localScale = transform3.transform.localScale;
			localScale.z = num9;
			transform3.transform.localScale = localScale;
			Vector3 vector = (Vector3)wayPoints[checked(l + 1)];
			vector.y = 0.01f;
			transform3.transform.LookAt(vector);
			num5 += 0.0005f;
			transform3.parent = roadElementParentC;
		}
		Transform transform4 = (Transform)UnityEngine.Object.Instantiate(cpu, (Vector3)wayPoints[checked(wayPoints.Count - 1)], Quaternion.identity);
		UnityRuntimeServices.Invoke(transform4.transform, "LookAt", new object[1] { wayPoints[checked(wayPoints.Count - 2)] }, typeof(MonoBehaviour));
		int num10 = 0;
		Vector3 localEulerAngles2 = transform4.transform.localEulerAngles;
		float num11 = (localEulerAngles2.x = num10);
		Vector3 vector2 = (transform4.transform.localEulerAngles = localEulerAngles2);
		transform4.parent = mapElementParent;
		Transform transform5 = (Transform)UnityEngine.Object.Instantiate(bluetooth, (Vector3)wayPoints[0], Quaternion.identity);
		UnityRuntimeServices.Invoke(transform5.transform, "LookAt", new object[1] { wayPoints[1] }, typeof(MonoBehaviour));
		int num12 = 0;
		Vector3 localEulerAngles3 = transform5.transform.localEulerAngles;
		float num13 = (localEulerAngles3.x = num12);
		Vector3 vector3 = (transform5.transform.localEulerAngles = localEulerAngles3);
		transform5.parent = mapElementParent;
		boundsMaker component = (boundsMaker)roadElementParentC.GetComponent("boundsMaker");
		component.makeBounds();
		if (GameManager.camBounds < 30)
		{
			GameManager.camBounds = 30f;
		}
		float num14 = roadElementParent.position.z - GameManager.camCenter.z;
		Vector3 position4 = roadElementParent.position;
		float num15 = (position4.z = num14);
		Vector3 vector4 = (roadElementParent.position = position4);
		float num16 = roadElementParent.position.x - GameManager.camCenter.x;
		Vector3 position5 = roadElementParent.position;
		float num17 = (position5.x = num16);
		Vector3 vector5 = (roadElementParent.position = position5);
		float num18 = roadElementParentC.position.z - GameManager.camCenter.z;
		Vector3 position6 = roadElementParentC.position;
		float num19 = (position6.z = num18);
		Vector3 vector6 = (roadElementParentC.position = position6);
		float num20 = roadElementParentC.position.x - GameManager.camCenter.x;
		Vector3 position7 = roadElementParentC.position;
		float num21 = (position7.x = num20);
		Vector3 vector7 = (roadElementParentC.position = position7);
		float num22 = mapElementParent.position.z - GameManager.camCenter.z;
		Vector3 position8 = mapElementParent.position;
		float num23 = (position8.z = num22);
		Vector3 vector8 = (mapElementParent.position = position8);
		float num24 = mapElementParent.position.x - GameManager.camCenter.x;
		Vector3 position9 = mapElementParent.position;
		float num25 = (position9.x = num24);
		Vector3 vector9 = (mapElementParent.position = position9);
		myCamera.orthographicSize = GameManager.camBounds;
	}

	public void Main()
	{
	}
}
