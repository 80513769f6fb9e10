/*
 * Relays Unity's begin-drag, drag and end-drag callbacks on this object to C# events, so other
 * code can subscribe without implementing the handler interfaces. Each event is checked for null
 * because it stays null until something subscribes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class DragListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler  {
    public event Action<PointerEventData> BeginDragHandler;
    public event Action<PointerEventData> DragHandler;
    public event Action<PointerEventData> EndDragHandler;

    public void OnBeginDrag(PointerEventData eventData) {
        if(this.BeginDragHandler != null){
            BeginDragHandler(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData) {
        if (this.DragHandler != null) {
            DragHandler(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (this.EndDragHandler != null) {
            EndDragHandler(eventData);
        }
    }
}
