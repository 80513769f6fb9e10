/*
 * Moves the main camera up or down when this object is pressed, taking the direction from the
 * object's name. The camera's y is kept within the limits held by the camera's CameraMainEngine.
 * The camera is looked up by name in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonUpDown : MonoBehaviour, IPointerDownHandler {

	private GameObject cam1Obj;
	private CameraMainEngine camMain;
	private float camSpeed = 15f;

	// Use this for initialization
	void Start () {
		cam1Obj = GameObject.Find("Main Camera");
		camMain = cam1Obj.GetComponent<CameraMainEngine>();
	}

	/// <summary>
	/// Moves the camera one frame step at 15 units per second, then clamps it to the camera's y
	/// limits.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData) {

		int dir = 0;
		bool boundCheck = false;

		// OnPointerDown fires once per press, so each press moves the camera by one frame's step,
		// for example 0.02 s × 15 = 0.3 units. Any other object name leaves dir at 0, so only the
		// clamps below run.
		if (name == "ButtonUp") {
			dir = 1;
			if (cam1Obj.transform.position.y < camMain.Engine.maxYCamPos)
				boundCheck = true;
		}
		else if (name == "ButtonDown") {
			dir = -1;
			if (cam1Obj.transform.position.y > camMain.Engine.minYCamPos)
				boundCheck = true;
		}

		if (boundCheck == true) {
			cam1Obj.transform.Translate(new Vector3(0, Time.deltaTime * dir *camSpeed, 0));
		}

		// Clamping after the move catches an overshoot, because the bound check above used the
		// position from before the translate.
		if (cam1Obj.transform.position.y > camMain.Engine.maxYCamPos)
			cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, camMain.Engine.maxYCamPos, cam1Obj.transform.position.z);

		if (cam1Obj.transform.position.y < camMain.Engine.minYCamPos)
			cam1Obj.transform.position = new Vector3(cam1Obj.transform.position.x, camMain.Engine.minYCamPos, cam1Obj.transform.position.z);
	}
}
