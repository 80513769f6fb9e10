using UnityEngine;

/// <summary>
/// Holds no state or logic of its own; its Start body is empty.
/// </summary>
public class PnlEditModeSelectionController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
}
