/*
 * Adds split-screen handling to the camera engine. An Animator on the camera object holds the
 * split state, and two methods keep the camera's y within the normal or split limits. SplitScreen
 * only sets the animator integer after a LeanTween delay. CameraYPosRespondToSplitting reads that
 * integer back on each call and blends between the normal and split limits by the camera's rect
 * height, which the animation is taken to change.
 */
using UnityEngine;

public class CameraEngine02 : CameraEngine01 {
	private Animator 	camAnim;			// only Cam 2
	private bool 		isSplitted;
	private float 		splitDuration		= 1f;

	public CameraEngine02(GameObject camObject, float objectWidth, float maxYPosObject, float minYPosObject, float offsetLowerFrac, float offsetUpperFrac, float redFac) : base (camObject, objectWidth, maxYPosObject, minYPosObject, offsetLowerFrac, offsetUpperFrac, redFac)	{
		camAnim = camObj.GetComponent<Animator>();
	}

	public void SplitScreen(float delay, int state) {
		LeanTween.delayedCall(delay, () => {
			camAnim.SetInteger("splitState", state);
		});
	}

	// is not that elegant but there was a problem with the camera when ports got deleted => so we need a method
	public void CameraYPosRespondToResizing(int[] screenHHist, int[] screenWHist, bool cameraStart, bool isPlayerMoving) {
		// Entries 0 and 1 are compared as two samples of screen height and width. A height change
		// always recomputes the limits and clamps the camera; a width change does so only when the
		// player is not moving and the camera is not starting.
		if (screenHHist[0] != screenHHist[1] || (screenWHist[0] != screenWHist[1] && isPlayerMoving == false && cameraStart == false)) {							// if width or height changes	
			UpdateMaxMinYCamPos();
			if (camObj.transform.position.y < minYCamPos)
				camObj.transform.position = new Vector3(camObj.transform.position.x, minYCamPos, camObj.transform.position.z);	// move camera up
			else if (camObj.transform.position.y > maxYCamPos)
				camObj.transform.position = new Vector3(camObj.transform.position.x, maxYCamPos, camObj.transform.position.z);	// move camera down
		}
	}

	// necessary if splitting the screen goes active and playerpos goes along
	public void CameraYPosRespondToSplitting(float playerYPos) {
		if (camAnim.GetInteger("splitState") != 0) {
			float camNewYPos;
			switch(camAnim.GetInteger("splitState"))
			{
				case 1:
					if (playerYPos > maxYCamPos) {
						// Mathf.Lerp clamps t to the range 0 to 1. A rect height of 1 gives
						// maxYCamPos, 0.5 gives maxYCamPos_Splitted, and 0.75 gives t = 0.5,
						// halfway between them.
						camNewYPos = Mathf.Lerp(maxYCamPos, maxYCamPos_Splitted, (1- cam.rect.height) * 2);
						camObj.transform.position = new Vector3(camObj.transform.position.x, camNewYPos, camObj.transform.position.z);
					}
					break;
				case 2:
					// This case acts only when the camera is within 0.1 of maxYCamPos or above it.
					// Here t = (height - 0.5) × 2, so a height of 0.5 gives the split limit and 1
					// gives the normal one.
					if (camObj.transform.position.y > maxYCamPos - 0.1f) {
						camNewYPos =  Mathf.Lerp(maxYCamPos_Splitted, maxYCamPos, (cam.rect.height - 0.5f)*2);
						camObj.transform.position = new Vector3(camObj.transform.position.x, camNewYPos, camObj.transform.position.z);
					}
					break;
				case 4:
					// Cases 4 and 5 mirror cases 1 and 2 for the lower limit. Any other splitState
					// leaves the camera where it is.
					if (playerYPos < minYCamPos) {
						camNewYPos = Mathf.Lerp(minYCamPos, minYCamPos_Splitted, (1- cam.rect.height) * 2);
						camObj.transform.position = new Vector3(camObj.transform.position.x, camNewYPos, camObj.transform.position.z);
					}
					break;
				case 5:
					if (camObj.transform.position.y < minYCamPos + 0.1f) {
						camNewYPos = Mathf.Lerp(minYCamPos_Splitted, minYCamPos, (cam.rect.height - 0.5f)*2);
						camObj.transform.position = new Vector3(camObj.transform.position.x, camNewYPos, camObj.transform.position.z);
					}
					break;
			}

		}
	}

}
