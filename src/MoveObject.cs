/*
 * Lets the user drag this object with the mouse over a flat floor and spin it with the scroll
 * wheel while dragging. OnMouseDown records the camera's flattened view direction and the grab
 * offset. OnMouseDrag then turns the cursor's vertical movement into movement along that
 * direction.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {

	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 posactor;

	private ZActor actor;
	Vector3 dirdepth;
	// Use this for initialization
	void Start () {
	
		actor = GetComponent<ZActor>();

	}
	
	void OnMouseDown(){
		Ray centerRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2, 0));
		dirdepth = centerRay.direction;
		dirdepth.y = 0;
		dirdepth = dirdepth.normalized;

		posactor = transform.localPosition;
		screenPoint = Camera.main.WorldToScreenPoint(posactor);
		offset = posactor - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseDrag(){

		Vector3 curPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z)) + offset;
		// Height becomes depth: if the dragged point comes out at y = 0.5, the object is placed
		// 0.5 units further along dirdepth instead of being lifted.
		float hosei = curPos.y;
		curPos.y = 0;
		transform.localPosition = curPos + hosei * dirdepth;

		Vector3 angve = transform.localEulerAngles;
		angve.y += Input.GetAxis("Mouse ScrollWheel") * 50;
		transform.localEulerAngles = angve;

    }
}
