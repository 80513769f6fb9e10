/*
 * Turns a press into a per-frame callback: from pointer down until pointer up, Update raises
 * PointerDownHandler every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public event Action<PointerEventData> PointerDownHandler;

	bool _pressed;
	PointerEventData eData;

	public void OnPointerDown (PointerEventData eventData) {
		_pressed = true;
		// The press data is kept and passed again on every frame of the hold.
		eData = eventData;
	}

	public void OnPointerUp(PointerEventData eventData) {
		_pressed = false;
	}

	void Update () {
		if (!_pressed) {
			return;
		} 
		if(PointerDownHandler != null) {
			PointerDownHandler(eData);
		}
	}
}
