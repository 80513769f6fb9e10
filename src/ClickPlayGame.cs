using UnityEngine;

public class ClickPlayGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Loads by scene name, so "Scene02" has to be in the build settings.
    /// </summary>
    public void PlayGame(){
        Application.LoadLevel("Scene02");
    }
}
