/*
 * Holds an integer ID for a draggable object; the class adds no behavior.
 */
using UnityEngine;

public class DraggableObjectIdentifier : MonoBehaviour {

    public int ID;
}
