using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slides a panel between two reference positions: pos1 when hidden and pos2 when shown. Both are
/// reread from the reference objects before each move.
/// </summary>
public class PnlMovableLinear : MonoBehaviour 
{
	public GameObject objPos1, objPos2;
	public Button btnController; //Button for PanelController - displayed/visible when the panel is closed
	CanvasGroup cg_btnController; //CanvasGroup component of btnController
	public float dt; //delta t of the LeanTween motion

	[SerializeField]
	Vector3 pos1, pos2; //coordinate of object position in objPos1 and objPos2, respectively
	public bool bcAutoMode = false; //auto mode for btnController. If true, then when the mainpanel is displayed, btnController disappears automatically, and vice versa

	public bool displayed = true; //indicates if the panel is in the middle of displaying or non-displaying
	public bool bc_displayed = true; //indicates if btnController is in the state of displaying or nondisplaying
	public LeanTweenType motionEase; //the ease factor of LeanTween motion
	public Action PanelDisplayed; //a delegate to call OnPanelDisplayed()
	public Action PanelClosed; //a delegate to call OnPanelClosed();

	void Start () 
	{
		// A motionEase value of zero is treated as unset and is replaced with linear.
		if (motionEase == 0) 
		{ //if the motionEase variable is unset/default in the Inspector
			motionEase = LeanTweenType.linear; //set it to default value
		}

		//an object has to be assigned in objPos1
		//an object in objPos2 is optional
		displayed = false;
		UpdateObjRefCoordinates();
		UpdatePanelPosition();
		bc_displayed = true;
		if (btnController != null)
		{
			btnController.onClick.AddListener(OnBtnControllerClicked);
			cg_btnController = btnController.gameObject.GetComponent<CanvasGroup>();
			if(bcAutoMode)
			{
				DisplayButtonController(true);
			}
		}
	}
	
	/// <summary>
	/// When the layout is resized, the reference coordinates are read again and the panel is
	/// snapped to its current end position.
	/// </summary>
	void OnRectTransformDimensionsChange()
	{
		UpdateObjRefCoordinates();
		UpdatePanelPosition();
	}

	public void UpdateObjRefCoordinates()
	{
		// A null reference object leaves the stored serialized position in place.
		if(objPos1 != null)
		{
			pos1 = objPos1.GetComponent<RectTransform>().anchoredPosition;
		}
		if(objPos2 != null)
		{
			pos2 = objPos2.GetComponent<RectTransform>().anchoredPosition;
		}
	}

	public void UpdatePanelPosition()
	{
		if(!displayed)
		{ //if the panel is hidden
			this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos1;
		}
		else
		{
			this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos2;
		}
	}

	public void DisplayPanel(bool val)
	{
		if(val) 
		{
			DisplayPanel();
		}
		else
		{
			HidePanel();
		}
	}

	/// <summary>
	/// The flag changes and the callbacks fire as soon as the tween starts, not when it finishes.
	/// </summary>
	public void DisplayPanel()
	{
		if(!displayed)
		{
			UpdateObjRefCoordinates();
			LeanTween.move(this.gameObject.GetComponent<RectTransform>(), pos2, dt).setEase(motionEase);
			displayed = true;
			OnPanelDisplayed();
		}
	}

	public void DisplayPanelInstantly()
	{
		if(!displayed)
		{
			UpdateObjRefCoordinates();
			this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos2;
			displayed = true;
			OnPanelDisplayed();
		}
	}

	/// <summary>
	/// Hiding does nothing when the panel is already hidden, so PanelClosed fires only once per
	/// close.
	/// </summary>
	public void HidePanel()
	{
		if(displayed)
		{
			UpdateObjRefCoordinates();
			LeanTween.move(this.gameObject.GetComponent<RectTransform>(), pos1, dt).setEase(motionEase);
			displayed = false;
			OnPanelClosed();
		}
	}

	public void HidePanelInstantly()
	{
		if(displayed)
		{
			UpdateObjRefCoordinates();
			this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos1;
			displayed = false;
			OnPanelClosed();
		}
	}

	/// <summary>
	/// The controller button only opens the panel; it never closes it.
	/// </summary>
	public void OnBtnControllerClicked()
	{
		if(!displayed)
		{
			DisplayPanel();
			if(bcAutoMode)
			{
				DisplayButtonController(false);
			}
		}
	}

	void OnPanelDisplayed()
	{	
		if(btnController != null && bcAutoMode)
		{
			DisplayButtonController(false);
		}
		if(PanelDisplayed != null) 
		{
			PanelDisplayed();
		}
	}

	void OnPanelClosed()
	{
		if(btnController != null && bcAutoMode)
		{
			DisplayButtonController(true);
		}
		if(PanelClosed != null) 
		{
			PanelClosed();
		}
	}

	public void DisplayButtonController(bool val)
	{
		// cg_btnController is assigned only in Start when btnController exists, so calling this
		// without a button passes a null group.
		PanelEngine.SetCGAlphaAndRaycastBlockability(cg_btnController, val);
		bc_displayed = val;
	}

	public void SetEaseMotion(LeanTweenType ease)
	{
		motionEase = ease;
	}
}
