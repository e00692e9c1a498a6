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
							Vector3 newPoint = this.transform.position;
							newPoint.y = 1f;
							this.GameLogic.wayPoints.Insert(checked(num + 1), newPoint);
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
						int elementNum = mapElement.myNum;
						Vector3 rotation = this.GameLogic.mySelectedItem.transform.localEulerAngles;
						rotation.y = this.GameLogic.mySelectedItem.transform.localEulerAngles.y + 45f;
						this.GameLogic.mySelectedItem.transform.localEulerAngles = rotation;
						mapItem mapItem = (mapItem) RuntimeServices.Coerce(this.GameLogic.mapElements[elementNum - 1], typeof(mapItem));
						mapItem.mRotation = (int) this.GameLogic.mySelectedItem.transform.localEulerAngles.y;
						this.GameLogic.mapElements[elementNum - 1] = mapItem;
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
							mapElement element = (mapElement) mapObjects[i].GetComponent("mapElement");
							if (element.myNum > num)
							{
								element.myNum = checked(element.myNum - 1);
							}
						}
					}
					if (this.CanSpawn(Mathf.Round(Input.mousePosition.x / this.grid) * this.grid, Mathf.Round(Input.mousePosition.y / this.grid) * this.grid))
					{
						Vector3 gridPos = this.transform.position;
						gridPos.x = Mathf.Round(gridPos.x / this.grid) * this.grid;
						gridPos.z = Mathf.Round(gridPos.z / this.grid) * this.grid;
						Vector3 position = this.GameLogic.mySelectedItem.position;
						position.x = gridPos.x;
						this.GameLogic.mySelectedItem.position = position;
						Vector3 position2 = this.GameLogic.mySelectedItem.position;
						position2.z = gridPos.z;
						this.GameLogic.mySelectedItem.position = position2;
						if (this.GameLogic.mySelectedItem.name.IndexOf("WayPoint") > -1)
						{
							Vector3 position3 = this.GameLogic.mySelectedItem.position;
							position3.y = 1f;
							this.GameLogic.mySelectedItem.position = position3;
							Waypoint waypoint = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
							this.GameLogic.wayPoints[checked(waypoint.myNum - 1)] = this.GameLogic.mySelectedItem.position;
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
						Waypoint waypoint = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
						int myNum = waypoint.myNum;
						this.GameLogic.wayPoints[checked(myNum - 1)] = this.GameLogic.mySelectedItem.position;
						this.GameLogic.killWP();
						this.GameLogic.drawWP();
					}
					else
					{
						mapElement mapElement = (mapElement) this.GameLogic.mySelectedItem.GetComponent("mapElement");
						mapItem mapItem = (mapItem) RuntimeServices.Coerce(this.GameLogic.mapElements[checked(mapElement.myNum - 1)], typeof(mapItem));
						mapItem.mPosition = this.GameLogic.mySelectedItem.position;
						this.GameLogic.mapElements[checked(mapElement.myNum - 1)] = mapItem;
						mapElement.mySelectionGood.gameObject.active = false;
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
					Vector3 gridPos = this.transform.position;
					gridPos.x = Mathf.Round(gridPos.x / this.grid) * this.grid;
					gridPos.z = Mathf.Round(gridPos.z / this.grid) * this.grid;
					this.transform.position = gridPos;
					if (this.CanSpawn(gridPos.x, gridPos.z))
					{
						if (this.GameLogic.myNewItem.name == "WayPoint")
						{
							if (Input.GetMouseButtonUp(0))
							{
								this.SpawnNewWP(gridPos.x, gridPos.z);
								this.GameLogic.drawWP();
							}
						}
						else if (Input.GetMouseButtonDown(0))
						{
							this.SpawnNewItem(gridPos.x, gridPos.z);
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
		bool onGround = false;
		Vector3 vector = this.selectionGood.position;
		vector.y = 0.1f;
		this.selectionGood.position = vector;
		this.selectionBad.position = (this.newradius.position = (this.tempWP.position = this.selectionGood.position));
		Collider[] hits = Physics.OverlapSphere(this.selectionGood.position, 3f);
		if (hits.Length > 0)
		{
			for (int i = 0; i < hits.Length; i = checked(i + 1))
			{
				if (hits[i].transform.gameObject.tag == "ground")
				{
					onGround = true;
				}
				if (hits[i].transform.gameObject.tag != "ground" && hits[i].transform != this.GameLogic.mySelectedItem)
				{
					result = false;
				}
			}
		}
		int intersect = -1;
		if (result)
		{
			this.tempWP.localScale = new Vector3(6f, 6f, 6f);
			this.tempWP.gameObject.active = true;
			intersect = this.checkIntersecting();
			this.tempWP.gameObject.active = false;
			this.tempWP.localScale = new Vector3(2f, 2f, 2f);
		}
		if (result && onGround && intersect < 0)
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
		for (int i = 0; i < checked(this.GameLogic.wayPoints.Count - 1); i = checked(i + 1))
		{
			if (result < 0)
			{
				RaycastHit raycastHit = default(RaycastHit);
				Debug.DrawLine((Vector3) this.GameLogic.wayPoints[i], (Vector3) this.GameLogic.wayPoints[checked(i + 1)], Color.red);
				if (Physics.Linecast((Vector3) this.GameLogic.wayPoints[i], (Vector3) this.GameLogic.wayPoints[checked(i + 1)], out raycastHit, this.intersectMark))
				{
					if (this.GameLogic.mySelectedItem && this.GameLogic.mySelectedItem.tag == "waypoint")
					{
						Waypoint waypoint = (Waypoint) this.GameLogic.mySelectedItem.GetComponent("Waypoint");
						int myNum = waypoint.myNum;
						if (myNum != checked(i + 1) && myNum != checked(i + 2))
						{
							return i;
						}
					}
					else
					{
						if (checked(i + 1) == checked(this.GameLogic.wayPoints.Count - 1))
						{
							float dist = Vector3.Distance(this.selectionGood.position, (Vector3) this.GameLogic.wayPoints[checked(this.GameLogic.wayPoints.Count - 1)]);
							if (dist < 10f)
							{
								return -1;
							}
							return i;
						}
						else
						{
							float distStart = Vector3.Distance(this.selectionGood.position, (Vector3) this.GameLogic.wayPoints[i]);
							float distEnd = Vector3.Distance(this.selectionGood.position, (Vector3) this.GameLogic.wayPoints[checked(i + 1)]);
							if (distStart > 5f && distEnd > 5f)
							{
								return i;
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
