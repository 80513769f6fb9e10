using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class TileMouseListener : MonoBehaviour {

	// events
	public event Action mouseFirstDownActionHandler; // fire on the first mouse button down of a click sequence
	public event Action mouseDownActionHandler; // fire when mouse buttom down
	public event Action mouseUpActionHandler; // fire when mouse buttom is up
	public event Action mouseUpAfterDraggingActionHandler; // called after dragging
	public event Action mouseDragActionHandler;// this is used when listenToDoubleClick set to false
	public event Action mouseDragDelayActionHandler; // fired when the listenToDoubleclick set to true; // basically, when dragging
	public event Action mouseSingleClickActionHandler;
	public event Action mouseDoubleClickActionHandler;
	public event Action mouseTripleClickActionHandler;

	// timer
	private float timer;
	private float timeStart;
	private float timeEnd;
	private float delay = 0.4f; // 0.4 second

	// flags 
	private bool isClicked;
	private bool isDragging;
	private bool validClick; // clicks on transparent pixels of sprite are invalid

	// count the number of click
	private int mouseDownCount;
	private int mouseUpCount;

	public bool listenToDoubleClick = true; // default
	public bool draggable = true;

	// for mouse dragging
	public Vector3 mouseOrigin; // mouse pos
	public Vector3 goOrigin; // go pos


	/// <summary>
	/// A click sequence only resolves after the 0.4 s delay has passed since the first press; until
	/// then further presses add to the count.
	/// </summary>
	void LateUpdate () {

		if (listenToDoubleClick) {
			if (isClicked) {
				timer = timer + Time.deltaTime;
			}

			if (timer > delay) {

				// Held past the delay with no release yet, so the press counts as a drag.
				if (!isDragging && mouseUpCount == 0) {
					isDragging = true;
				}

				// Counts that don't match, such as 2 downs and 1 up, resolve nothing and wait for
				// more input.
				if (mouseDownCount == 1 && mouseUpCount == 1) {
					Debug.Log("SINGLE CLICK");
					if (mouseSingleClickActionHandler != null)
						mouseSingleClickActionHandler ();

					ResetTimerAndClickCount ();
				} else if (mouseDownCount == 2 && mouseUpCount == 2) {
					Debug.Log("DOUBLE CLICK");
					if (mouseDoubleClickActionHandler != null)
						mouseDoubleClickActionHandler ();

					ResetTimerAndClickCount ();
				} else if (mouseDownCount == 3 && mouseUpCount == 3) {
					Debug.Log("TRIPLE CLICK");
					if (mouseTripleClickActionHandler != null)
						mouseTripleClickActionHandler ();

					ResetTimerAndClickCount ();
				} else {
					// do nothing 
				}
			}
		}
	}

	
	private void ResetTimerAndClickCount () {
		timer = 0f;
		isClicked = false;

		mouseDownCount = 0;
		mouseUpCount = 0;
	}

	private void OnMouseDown () {
		// Clicks over UI elements are ignored, so tiles under panels don't react.
		if (!EventSystem.current.IsPointerOverGameObject ()) {
			validClick = true;

			// cache the mouse position and gameobject's position
			mouseOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			goOrigin = gameObject.transform.position;

			if (listenToDoubleClick) { // this might be troublesome if you want to listen to single click without double click

				// After the delay no new press is counted until the sequence resets.
				if (timer < delay) { // within the delay, before timeout
					if (!isClicked) // not clicked
					{
						isClicked = true;
						if (mouseFirstDownActionHandler != null) {
							mouseFirstDownActionHandler ();
						}
					}

					mouseDownCount++;
				} 
			} else {
				if (mouseDownActionHandler != null) {
					mouseDownActionHandler ();
				}
			}
		}
	}

	private void OnMouseUp () {
		if (!EventSystem.current.IsPointerOverGameObject ()&& validClick) {
			if (listenToDoubleClick) {
				mouseUpCount++;

				// mouse up after dragging the object - return to home location 
				if (draggable && isDragging) {
					OnMouseUpAfterDragging (); // perform the moving back 
					// reset the state
					isDragging = false;
					ResetTimerAndClickCount ();
					validClick = false;
				}
			}else {
				if (mouseUpActionHandler != null) {
					mouseUpActionHandler();
				}

				// if we do not listen to double click, then a mouseup action indicate that the left button brandish up
				// reset
				ResetTimerAndClickCount();
				validClick = false;
			}
		}
	}

	// Dragging the object 
	private void OnMouseDrag () {

		// track the delta movement when draging
		if (!EventSystem.current.IsPointerOverGameObject ()&& validClick && draggable) {
			if (listenToDoubleClick) {
				// In click-listening mode the tile only follows the mouse after the delay, so
				// quick clicks don't move it.
				if (timer > delay) {
					// The tile keeps its offset from the cursor; this offset is measured from the
					// position cached in OnMouseDown.
					Vector3 dragOffset = Camera.main.ScreenToWorldPoint (Input.mousePosition) - mouseOrigin;
					transform.position = goOrigin + dragOffset;
					if (mouseDragDelayActionHandler != null) {
						mouseDragDelayActionHandler();
					}
				}
			} else {
				Vector3 dragOffset = Camera.main.ScreenToWorldPoint (Input.mousePosition) - mouseOrigin;
				transform.position = goOrigin + dragOffset;
				if (mouseDragActionHandler != null) {
					mouseDragActionHandler();
				}
			}

		}
	}

	// indicating an end of dragging activity 
	private void OnMouseUpAfterDragging () {
		if (!EventSystem.current.IsPointerOverGameObject ()&& validClick) {
			if (mouseUpAfterDraggingActionHandler != null) {
				mouseUpAfterDraggingActionHandler ();
			}
		}
	}

	public void Listen2DoubleClick (bool val) {
		listenToDoubleClick = val;
	}

	public void RemoveAllListener () {
		mouseFirstDownActionHandler = null;
		mouseDownActionHandler = null;
		mouseUpActionHandler = null;
		mouseUpAfterDraggingActionHandler = null;
		mouseDragActionHandler = null;
		mouseDragDelayActionHandler = null;
		mouseSingleClickActionHandler = null;
		mouseDoubleClickActionHandler = null;
		mouseTripleClickActionHandler = null;
	}


}
