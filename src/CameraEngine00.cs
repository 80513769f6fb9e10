using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Computes the orthographic size and the y range of the camera so the top and bottom of the board,
/// plus an offset, stay just visible.
/// </summary>
public class CameraEngine00	{

	public delegate void MaxMinYCamPosChangedEventListener();
	public event          MaxMinYCamPosChangedEventListener         MaxMinYCamPosChanged;
	
	public  float camOrthoSize;
	public  float maxYCamPos;
	public  float minYCamPos;
	public  float maxYCamPos_Splitted;
	public  float minYCamPos_Splitted;

	private float halfScreenDistV;
	private float halfScreenDistH;
	public  GameObject camObj;
	public  Camera cam;
	
	private float objWidth;
	private float reduc_fac;
	private float minYPosObj;
	private float maxYPosObj;
	
	private float minWorldYPos_bottom;
	private float maxWorldYPos_upper;
	
	public	float offsetLower;
	public	float offsetUpper;
	public	float offsetLFrac;
	public	float offsetUFrac;
	
	// minYPosObject/maxYPosObject is the y(height) position of the lower most/upper most block of an area
	// objWidth is the tile's width regarding the orientation of the screen
	// reduc_fac should be held between 0 and 1 (often used value: 0.7)
	public CameraEngine00(GameObject camObject, float objectWidth, float maxYPosObject, float minYPosObject, float offsetLowerFrac, float offsetUpperFrac, float redFac) {
		camObj = camObject;
		objWidth = objectWidth;
		offsetLFrac = offsetLowerFrac;
		offsetUFrac = offsetUpperFrac;
		minYPosObj = minYPosObject;
		maxYPosObj = maxYPosObject;
		reduc_fac = redFac;
		
		cam = camObj.GetComponent<Camera>();
		UpdateOrthoSizeData();
		cam.orthographicSize = camOrthoSize;
		UpdateMaxMinYCamPos();
	}
	
	// methods are used for Moving Objects defined in BoardEngine00 during gameplay
	public void SetMinYPosObj(float newValue) {
		minYPosObj = newValue;
		UpdateMaxMinYCamPos();
		// Each setter recomputes the limits before raising the event, so listeners see the new
		// values.
		OnMaxMinYCamPosChanged();
	}
	
	public void SetMaxYPosObj(float newValue) {
		maxYPosObj = newValue;
		UpdateMaxMinYCamPos();
		OnMaxMinYCamPosChanged();
	}

	public void SetOffsetUpperFrac(float newValue) {
		offsetUFrac = newValue;
		UpdateMaxMinYCamPos();
		OnMaxMinYCamPosChanged();
	}

	public void SetOffsetLowerFrac(float newValue) {
		offsetLFrac = newValue;
		UpdateMaxMinYCamPos();
		OnMaxMinYCamPosChanged();
	}
	// ============
	
	public void UpdateOrthoSizeData() {
		// Fits the board width to the screen width scaled by reduc_fac; e.g. width 10, 1920x1080
		// portrait (h 1920, w 1080), fac 0.7 gives 0.7*10*1.778*0.5 ≈ 6.22.
		camOrthoSize = reduc_fac * objWidth * Screen.height/Screen.width * 0.5f;
	}

	// method is used for Viewport, when the world view should scroll in combination with dragging a scrollbar
	public void UpdateCamOrthoSize() {
		if (cam != null) {
			// factor is rect.width+height of the camera attached to the scrollable panel
			// => necessary for the scrollin animation to the lower position
			cam.orthographicSize = camOrthoSize * cam.rect.height * cam.rect.width;
		}
	}
	
	public void UpdateMaxMinYCamPos() {
		if (cam != null) {

			// 'a' > for x or y bottom left
			// 'b' > for x or y bottom left+0.5
			float yA =  cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane)).y;
			float yB =  cam.ViewportToWorldPoint(new Vector3(0, 0.5f, cam.nearClipPlane)).y;
			float xA =  cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane)).x;
			float xB =  cam.ViewportToWorldPoint(new Vector3(0.5f, 0, cam.nearClipPlane)).x;
			
			// 'c' > offsetLow
			// 'd' > offsetUp
			// => 'a','b','c' and 'd' are worldspace numbers
			float yC =  cam.ViewportToWorldPoint(new Vector3(0, offsetLFrac, cam.nearClipPlane)).y;
			float yD =  cam.ViewportToWorldPoint(new Vector3(0, offsetUFrac, cam.nearClipPlane)).y;
			float xD =  cam.ViewportToWorldPoint(new Vector3(offsetUFrac, 0, cam.nearClipPlane)).x;
			
			// definition for stopping at a certain limit (= we want to do this only for min/max moving depending on Custom cam settings) => so we calculate distance from lower bottom left up to 0.5
			float screenA_y_B_y		= Mathf.Abs(yB-yA); // half screen height > theoretically possible distance which can be taken into account for (at least in 2D) orthographic cam's position
			float offSetBot			= Mathf.Abs(yC-yA); // like formula above
			float offSetTop			= Mathf.Abs(yD-yA); // like formula above
			float screenA_x_B_x		= Mathf.Abs(xB-xA); // view above for understanding the calculation method
			float offsetTopH		= Mathf.Abs(xD-xA); // view above for understanding the calculation method
			
			halfScreenDistV			= screenA_y_B_y;
			halfScreenDistH			= screenA_x_B_x;
			
			// Set variable Min/max YCamPositions
			offsetLower				= offSetBot;
			
			// Hinweis: bottom > offset > minXYCampos = bottom position of camera where objects with Yposition = minYPosObj are not already seen
			minWorldYPos_bottom		= minYPosObj - offsetLower;										
			// The camera centre sits half a screen above the lowest visible edge.
			minYCamPos				= minWorldYPos_bottom + screenA_y_B_y;
			
			// The upper offset is taken from the horizontal (x) viewport distance, unlike the
			// lower offset.
			offsetUpper				= offsetTopH;
			maxWorldYPos_upper		= maxYPosObj + offsetUpper;
			maxYCamPos				= maxWorldYPos_upper-screenA_y_B_y;
			
			// When the board is shorter than the screen, both limits collapse to minYCamPos.
			if (maxYCamPos <= minYCamPos)
				maxYCamPos			= minYCamPos;
			
			// The split limits use a quarter screen instead of a half, for a camera showing half
			// the height.
			minYCamPos_Splitted		= minWorldYPos_bottom + screenA_y_B_y*0.5f;
			maxYCamPos_Splitted		= maxWorldYPos_upper-screenA_y_B_y*0.5f;
		}
	}
	

	public float GetCamXPos(float tileWidth) {
		// E.g. objWidth 10 and tileWidth 2 give 5 - 1 = 4.
		return objWidth / 2.0f - (tileWidth*0.5f);
	}
	
	protected virtual void OnMaxMinYCamPosChanged() {
		if (MaxMinYCamPosChanged != null)
			MaxMinYCamPosChanged();
	}
	
	// most useful for caclulations regarding displaying of texts
	public float GetHalfScreenHeightInWorldSpace() {
		return halfScreenDistV;
	}
	
	public float GetHalfScreenWidthInWorldSpace() {
		return halfScreenDistH;
	}

	/// <summary>
	/// The target y is read when the delay ends, so limit changes made in between still count.
	/// </summary>
	public void GoToLowerMostPosition(float delay, float duration) {
		LeanTween.delayedCall(delay, () => {
			LeanTween.move(camObj, new Vector3(camObj.transform.position.x, minYCamPos, camObj.transform.position.z), duration).setEase(LeanTweenType.easeOutCubic);

		});
	}
}
