using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// An item that can be dragged from its ObjectItemSlot to another. Only one item is dragged at a
/// time, so the dragged item and the slot it left are kept in static fields for the slots to read.
/// </summary>
public class ObjectItemDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static GameObject objDragged;
	public static Transform parentTransformDragged;

	public int ID;

	public event Action BeginDragHandler;
	public event Action DropOutsideSlotHandler;
	public event Action EndDragHandler;

	public void OnBeginDrag(PointerEventData eventData)
	{
		objDragged = gameObject;
		parentTransformDragged = transform.parent;
		// The item lets the pointer through, so the slot beneath it receives the drop.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		if (BeginDragHandler != null) {
			BeginDragHandler();
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = eventData.position;
	}

	// A slot's OnDrop runs before this. Unless another slot took the item (dropSlotID is then that
	// slot's ID), the item goes back to the slot it came from.
	public void OnEndDrag(PointerEventData eventData)
	{
		if (ObjectItemSlot.dropSlotID == -1) {
			transform.SetParent(parentTransformDragged);
			LeanTween.move(gameObject, parentTransformDragged.position, 0.2f);
			if (DropOutsideSlotHandler != null) {
				DropOutsideSlotHandler();
			}
		}
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		objDragged = null;
		if (EndDragHandler != null) {
			EndDragHandler();
		}
	}
}
