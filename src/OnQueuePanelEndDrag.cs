/*
 * Forwards drags on the queue panel to the parent HUDQueueController. Ending a drag calls its
 * handler, and each drag event resets hudScore.tc to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnQueuePanelEndDrag : MonoBehaviour, IEndDragHandler, IDragHandler
{
	HUDQueueController hudQC;
	void Awake()
	{
		hudQC = GetComponentInParent<HUDQueueController>();
	}
    public void OnEndDrag(PointerEventData eventData) {
    	hudQC.OnQueuePanelEndDrag();
    }

    public void OnDrag(PointerEventData eventData) {
    	hudQC.hudScore.tc = 0f;
    }
}
