using UnityEngine;

/// <summary>
/// Adds clamped, tweened camera moves on top of the limit calculation.
/// </summary>
public class CameraEngine01 : CameraEngine00 {

	public CameraEngine01(GameObject camObject, float objectWidth, float maxYPosObject, float minYPosObject, float offsetLowerFrac, float offsetUpperFrac, float redFac) : base (camObject, objectWidth, maxYPosObject, minYPosObject, offsetLowerFrac, offsetUpperFrac, redFac)	{

	}

	/* 
	 * params: targetYPos > position which we want to reach
	 * params: moveDuration > duration of the camera movement
	 * params: filterType  
	 *				1 -> filters with min/max from minYCamPos and maxYCamPos
	 * 				2 -> filters with min/max from minYCamPos_Splitted and maxYCamPos_Splitted
	 */
	public void MoveCameraToTarget(float delay, float targetYPos, float moveDuration, int filterType) {
		// Clamping happens after the delay, so it uses the limits current at that time.
		LeanTween.delayedCall(delay, () => {

			// filtering target y pos
			targetYPos = FilterTargetYPos(targetYPos, filterType);

			Vector3 toPos = new Vector3(camObj.transform.position.x, targetYPos, camObj.transform.position.z);
						

			LeanTween.move(camObj, toPos, moveDuration).setEase(LeanTweenType.easeOutQuad);
		});		
	}

	// returns moveDuration
	public float MoveCameraToTarget_DurationAuto(float delay, float targetYPos, int filterType, MonoBehaviour mono) {

		// filtering target y pos
		targetYPos = FilterTargetYPos(targetYPos, filterType);

		float Ydistance = Mathf.Abs(camObj.transform.position.y - targetYPos);
		float moveDuration = 1.0f;	
		
		// Duration scales with distance over the full range: range 20 and distance 5 give 0.25 s;
		// a range of zero gives an instant move.
		if (minYCamPos != maxYCamPos)
			moveDuration = Mathf.Lerp(0.0f, 1.0f, Ydistance/(maxYCamPos-minYCamPos));
		else
			moveDuration = 0.0f;

		// setting the duration into calling method (always the same as in MoveCameraToTarget!)
		MoveCameraToTarget(delay, targetYPos, moveDuration, filterType);
		return moveDuration;
	}

	/// <summary>
	/// Any other filterType returns the target unchanged.
	/// </summary>
	public float FilterTargetYPos(float targetYPos, int filterType) {
		float filteredYPos = targetYPos;

		if (filterType == 1) { // not split screen mode
			if (targetYPos < minYCamPos)
				filteredYPos = minYCamPos;
			if (targetYPos > maxYCamPos)
				filteredYPos = maxYCamPos;
		}
		else if (filterType == 2) {	// split screen mode
			if (targetYPos < minYCamPos_Splitted)
				filteredYPos = minYCamPos_Splitted;
			if (targetYPos > maxYCamPos_Splitted)
				filteredYPos = maxYCamPos_Splitted;
		}

		return filteredYPos;
	}

}
