/*
 * Tracks a press-then-drop gesture across slots through shared static fields. Pressing a slot
 * records its ID as the source, sets the drop ID to -1 and marks the press. A later drop on a
 * different slot records that slot's ID and raises ItemDropHandler. A drop back on the slot that
 * holds the dragged object only tweens the object back to that slot's position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectItemSlot : MonoBehaviour, IDropHandler, IPointerDownHandler
{
	public int ID;
	public event System.Action ItemDropHandler;

	public static int dropSlotID = 0;
	public static int srcSlotID = 0;

	public static bool pointerDown = false;

	public void OnPointerDown(PointerEventData eventData)
	{
		Debug.Log(" ################################");
		Debug.Log(" ### INSIDE OBJECTITEMSLOT ");
		Debug.Log(" ### ON POINTER DOWN ");
		// Change the source slot id but reset the drop slot id to -1 to indicate that the item is not drag-dropped yet.
		srcSlotID = ID;
		dropSlotID = -1;
		pointerDown = true;
		Debug.Log(" Source Slot ID:  " + srcSlotID.ToString());
		Debug.Log(" ");
	}

	public void OnDrop(PointerEventData eventData)
	{
		Debug.Log(" ### INSIDE OBJECTITEMSLOT");
		Debug.Log(" ### ON DROP ");
		if (this.transform == ObjectItemDragHandler.parentTransformDragged) {
			Debug.Log(" ITEM DROPPED ON ITS ORIGINAL SLOT ");

			if (pointerDown) {
				if (ObjectItemDragHandler.objDragged != null) {
					Debug.Log(" ITEM CLICKED BEFORE DROPPED ");
					LeanTween.move(ObjectItemDragHandler.objDragged, ObjectItemDragHandler.parentTransformDragged.position, 0.2f);
				}
			}
		} else {
			Debug.Log(" ITEM DROPPED NOT ON ITS ORIGINAL SLOT ");
			if (pointerDown) {
				Debug.Log(" ITEM CLICKED BEFORE DROPPED ");
				dropSlotID = this.ID;
				if (ItemDropHandler != null) {
					ItemDropHandler();
				}
			}
		}
		// Cleared on every drop, so a drop with no fresh press on a slot neither records an ID nor
		// raises the event.
		pointerDown = false;
		Debug.Log(" Drop Slot ID: " + dropSlotID.ToString());
		Debug.Log(" ");
	}

	public void SetSlotBlockRaycasts(bool val)
	{
		GetComponent<CanvasGroup>().blocksRaycasts = val;
	}

}
