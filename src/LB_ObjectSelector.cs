using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LB_ObjectSelector: MonoBehaviour
{
	public LevelBuilderLogic GameLogic;
	public Transform selectionGood;
	public Transform selectionBad;
	public Transform newradius;
	public Transform tempWP;
	public LayerMask intersectMark = -1;
	private bool canClick = true;
	private float mOffX = 5f;
	private float mOffY = 26f;
	public float grid = 5f;

	public void Start ()
	{
		this.GameLogic = (LevelBuilderLogic) GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic");
		this.selectionGood.gameObject.active = false;
		this.selectionBad.gameObject.active = false;
		this.newradius.gameObject.active = false;
		this.tempWP.gameObject.active = false;
	}

	public void Update ()
	{
		int num;
		if (!this.GameLogic.help && this.GameLogic.showGUI)
		{
			if (Input.GetKey(KeyCode.Space) && this.GameLogic.myNewItem != this.GameLogic.wpoint)
			{
				this.GameLogic.myNewItem = this.GameLogic.wpoint;
				this.GameLogic.helpTextMessage = "Left Click to place a new Way Point;";
			}
			else if (!Input.GetKey(KeyCode.Space) && this.GameLogic.myNewItem == this.GameLogic.wpoint)
			{
				this.GameLogic.myNewItem = null;
				this.GameLogic.mySelectedItem = null;
				this.canClick = true;
				this.GameLogic.helpTextMessage = string.Empty;
			}
			this.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Mathf.Round((Input.mousePosition.x + this.mOffX) / this.grid) * this.grid, Mathf.Round((Input.mousePosition.y + this.mOffY) / this.grid) * this.grid, Camera.main.nearClipPlane));
			if (this.GameLogic.guiHover != string.Empty)
			{
				this.canClick = false;
			}
			if (!this.GameLogic.myNewItem)
			{
				Screen.showCursor = true;
				this.selectionGood.gameObject.active = false;
				this.selectionBad.gameObject.active = false;
				this.newradius.gameObject.active = false;
				this.tempWP.gameObject.active = false;
				if (Input.GetMouseButtonDown(0) && this.canClick && !this.GameLogic.mySelectedItem)
				{
					this.GameLogic.mySelectedItem = this.GetSelection(Input.mousePosition.x, Input.mousePosition.y);
					if (!this.GameLogic.mySelectedItem)
					{
						this.tempWP.gameObject.active = true;
						Vector3 vector = this.tempWP.position;
						vector.y = 1f;
						this.tempWP.position = vector;
						num = this.checkIntersecting();
						if (num > -1)
						{
							Vector3 vector6 = this.transform.position;
							vector6.y = 1f;
							this.GameLogic.wayPoints.Insert(checked(num + 1), vector6);
							this.GameLogic.killWP();
							this.GameLogic.drawWP();
						}
					}
				}
				else if (Input.GetMouseButton(0) && this.canClick && this.GameLogic.mySelectedItem)
				{
					if (this.GameLogic.mySelectedItem.name.IndexOf("WayPoint") > -1)
					{
						this.GameLogic.helpTextMessage = "Drag this WayPoint around and release Button to place.";
					}
					else
					{
						this.GameLogic.helpTextMessage = "Move this object or press R to rotate, DEL to remove.";
					}
					if (Input.GetKeyUp(KeyCode.R) && this.GameLogic.mySelectedItem.name.IndexOf("WayPoint") == -1)
					{
						mapElement mapElement = (mapElement) this.GameLogic.mySelectedItem.GetComponent("mapElement");
						int num4 = mapElement.myNum;
						Vector3 vector7 = this.GameLogic.mySelectedItem.transform.localEulerAngles;
						vector7.y = this.GameLogic.mySelectedItem.transform.localEulerAngles.y + 45f;
						this.GameLogic.mySelectedItem.transform.localEulerAngles = vector7;
						mapItem mapItem = (mapItem) RuntimeServices.Coerce(this.GameLogic.mapElements[num4 - 1], typeof(mapItem));
						mapItem.mRotation = (int) this.GameLogic.mySelectedItem.transform.localEulerAngles.y;
						this.GameLogic.mapElements[num4 - 1] = mapItem;
						return;
					}
					if (Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Delete))
					{
						Waypoint waypoint = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
						if (this.GameLogic.mySelectedItem.name.IndexOf("WayPoint") > -1)
						{
							this.GameLogic.wayPoints.RemoveAt(checked(waypoint.myNum - 1));
							this.GameLogic.killWP();
							this.GameLogic.drawWP();
							return;
						}
						num = ((mapElement) this.GameLogic.mySelectedItem.GetComponent("mapElement")).myNum;
						this.GameLogic.mapElements.RemoveAt(checked(num - 1));
						UnityEngine.Object.Destroy(this.GameLogic.mySelectedItem.gameObject);
						GameObject[] mapObjects = GameObject.FindGameObjectsWithTag("map_element");
						for (int i = 0; i < mapObjects.Length; i = checked(i + 1))
						{
							mapElement mapElement2 = (mapElement) mapObjects[i].GetComponent("mapElement");
							if (mapElement2.myNum > num)
							{
								mapElement2.myNum = checked(mapElement2.myNum - 1);
							}
						}
					}
					if (this.CanSpawn(Mathf.Round(Input.mousePosition.x / this.grid) * this.grid, Mathf.Round(Input.mousePosition.y / this.grid) * this.grid))
					{
						Vector3 vector10 = this.transform.position;
						vector10.x = Mathf.Round(vector10.x / this.grid) * this.grid;
						vector10.z = Mathf.Round(vector10.z / this.grid) * this.grid;
						Vector3 position = this.GameLogic.mySelectedItem.position;
						position.x = vector10.x;
						this.GameLogic.mySelectedItem.position = position;
						Vector3 position2 = this.GameLogic.mySelectedItem.position;
						position2.z = vector10.z;
						this.GameLogic.mySelectedItem.position = position2;
						if (this.GameLogic.mySelectedItem.name.IndexOf("WayPoint") > -1)
						{
							Vector3 position3 = this.GameLogic.mySelectedItem.position;
							position3.y = 1f;
							this.GameLogic.mySelectedItem.position = position3;
							Waypoint waypoint2 = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
							this.GameLogic.wayPoints[checked(waypoint2.myNum - 1)] = this.GameLogic.mySelectedItem.position;
						}
						else
						{
							Vector3 position4 = this.GameLogic.mySelectedItem.position;
							position4.y = 0f;
							this.GameLogic.mySelectedItem.position = position4;
						}
					}
				}
				if (Input.GetMouseButtonUp(0) && this.canClick && this.GameLogic.mySelectedItem)
				{
					if (this.GameLogic.mySelectedItem.name.IndexOf("WayPoint") > -1)
					{
						Waypoint waypoint3 = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
						int myNum = waypoint3.myNum;
						this.GameLogic.wayPoints[checked(myNum - 1)] = this.GameLogic.mySelectedItem.position;
						this.GameLogic.killWP();
						this.GameLogic.drawWP();
					}
					else
					{
						mapElement mapElement3 = (mapElement) this.GameLogic.mySelectedItem.GetComponent("mapElement");
						mapItem mapItem2 = (mapItem) RuntimeServices.Coerce(this.GameLogic.mapElements[checked(mapElement3.myNum - 1)], typeof(mapItem));
						mapItem2.mPosition = this.GameLogic.mySelectedItem.position;
						this.GameLogic.mapElements[checked(mapElement3.myNum - 1)] = mapItem2;
						mapElement3.mySelectionGood.gameObject.active = false;
						this.GameLogic.mySelectedItem = null;
					}
					this.GameLogic.helpTextMessage = string.Empty;
				}
			}
			else if (this.GameLogic.wpoint && this.canClick)
			{
				if (Input.mousePosition.y > 80f)
				{
					Screen.showCursor = false;
					Vector3 vector19 = this.transform.position;
					vector19.x = Mathf.Round(vector19.x / this.grid) * this.grid;
					vector19.z = Mathf.Round(vector19.z / this.grid) * this.grid;
					this.transform.position = vector19;
					if (this.CanSpawn(vector19.x, vector19.z))
					{
						if (this.GameLogic.myNewItem.name == "WayPoint")
						{
							if (Input.GetMouseButtonUp(0))
							{
								this.SpawnNewWP(vector19.x, vector19.z);
								this.GameLogic.drawWP();
							}
						}
						else if (Input.GetMouseButtonDown(0))
						{
							this.SpawnNewItem(vector19.x, vector19.z);
						}
					}
				}
				else
				{
					Screen.showCursor = true;
					this.selectionGood.gameObject.active = false;
					this.selectionBad.gameObject.active = false;
					this.newradius.gameObject.active = false;
					this.tempWP.gameObject.active = false;
				}
			}
			if (this.GameLogic.guiHover == string.Empty)
			{
				this.canClick = true;
			}
		}
	}

	public bool CanSpawn (float x, float y)
	{
		bool result = true;
		bool flag = false;
		Vector3 vector = this.selectionGood.position;
		vector.y = 0.1f;
		this.selectionGood.position = vector;
		this.selectionBad.position = (this.newradius.position = (this.tempWP.position = this.selectionGood.position));
		Collider[] array = Physics.OverlapSphere(this.selectionGood.position, 3f);
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i = checked(i + 1))
			{
				if (array[i].transform.gameObject.tag == "ground")
				{
					flag = true;
				}
				if (array[i].transform.gameObject.tag != "ground" && array[i].transform != this.GameLogic.mySelectedItem)
				{
					result = false;
				}
			}
		}
		int num5 = -1;
		if (result)
		{
			this.tempWP.localScale = new Vector3(6f, 6f, 6f);
			this.tempWP.gameObject.active = true;
			num5 = this.checkIntersecting();
			this.tempWP.gameObject.active = false;
			this.tempWP.localScale = new Vector3(2f, 2f, 2f);
		}
		if (result && flag && num5 < 0)
		{
			this.selectionGood.gameObject.active = true;
			this.selectionBad.gameObject.active = false;
			return true;
		}
		this.selectionGood.gameObject.active = false;
		this.selectionBad.gameObject.active = true;
		return false;
	}

	public void SpawnNewWP (float x, float y)
	{
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(this.transform.position, Vector3.down, out raycastHit) && raycastHit.transform.name.IndexOf("Ground") > -1)
		{
			this.GameLogic.SpawnWP(raycastHit.point);
		}
	}

	public void SpawnNewItem (float x, float y)
	{
		RaycastHit raycastHit = default(RaycastHit);
		mapItem item = default;
		if (Physics.Raycast(this.transform.position, Vector3.down, out raycastHit) && raycastHit.transform.name.IndexOf("Ground") > -1)
		{
			if (raycastHit.transform.name.IndexOf("Ground") > -1)
			{
				item = new mapItem();
			}
			item.mPosition = raycastHit.point;
			item.mRotation = 0;
			item.mItemName = this.GameLogic.myNewItem.name;
			this.GameLogic.mapElements.Add(item);
			Transform transform = (Transform) UnityEngine.Object.Instantiate(this.GameLogic.myNewItem, raycastHit.point, Quaternion.identity);
			mapElement mapElement = (mapElement) transform.gameObject.GetComponent("mapElement");
			mapElement.myNum = this.GameLogic.mapElements.Count;
		}
	}

	public Transform GetSelection (float x, float y)
	{
		Vector3 pos = new Vector3(x, y, 0f);
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(ray.origin, ray.direction, out raycastHit))
		{
			if (raycastHit.transform != this.GameLogic.mySelectedItem && raycastHit.transform.name.IndexOf("Ground") == -1)
			{
				return raycastHit.transform;
			}
			return null;
		}
		return null;
	}

	public int checkIntersecting ()
	{
		int result = -1;
		Vector3 vector = this.selectionGood.position;
		vector.y = 0.5f;
		this.selectionGood.position = vector;
		for (int num2 = 0; num2 < checked(this.GameLogic.wayPoints.Count - 1); num2 = checked(num2 + 1))
		{
			if (result < 0)
			{
				RaycastHit raycastHit = default(RaycastHit);
				Debug.DrawLine((Vector3) this.GameLogic.wayPoints[num2], (Vector3) this.GameLogic.wayPoints[checked(num2 + 1)], Color.red);
				if (Physics.Linecast((Vector3) this.GameLogic.wayPoints[num2], (Vector3) this.GameLogic.wayPoints[checked(num2 + 1)], out raycastHit, this.intersectMark))
				{
					if (this.GameLogic.mySelectedItem && this.GameLogic.mySelectedItem.tag == "waypoint")
					{
						Waypoint waypoint = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
						int myNum = waypoint.myNum;
						if (myNum != checked(num2 + 1) && myNum != checked(num2 + 2))
						{
							return num2;
						}
					}
					else
					{
						if (checked(num2 + 1) == checked(this.GameLogic.wayPoints.Count - 1))
						{
							float num3 = Vector3.Distance(this.selectionGood.position, (Vector3) this.GameLogic.wayPoints[checked(this.GameLogic.wayPoints.Count - 1)]);
							if (num3 < 10f)
							{
								return -1;
							}
							return num2;
						}
						else
						{
							float num4 = Vector3.Distance(this.selectionGood.position, (Vector3) this.GameLogic.wayPoints[num2]);
							float num5 = Vector3.Distance(this.selectionGood.position, (Vector3) this.GameLogic.wayPoints[checked(num2 + 1)]);
							if (num4 > 5f && num5 > 5f)
							{
								return num2;
							}
							return -1;
						}
					}
				}
			}
		}
		return checked(result - 1);
	}

	public Vector3 NearestPoint (Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 lhs = Vector3.Normalize(lineEnd - lineStart);
		float d = Vector3.Dot(point - lineStart, lhs) / Vector3.Dot(lhs, lhs);
		return lineStart + d * lhs;
	}

	public void Main ()
	{
	}
}
