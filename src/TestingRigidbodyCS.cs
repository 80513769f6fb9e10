using UnityEngine;

public class TestingRigidbodyCS : MonoBehaviour
{
    private GameObject ball1;
    // Start is called before the first frame update
    void Start()
    {
        ball1 = GameObject.Find("Sphere1");
        LeanTween.rotateAround(ball1, Vector3.forward, -90, 1f);
        // setRepeat(-1) repeats the move forever, and the 1 s delay lets the 1 s rotation finish
        // first.
        LeanTween.move(ball1, new Vector3(2, 0, 7), 1).setDelay(1).setRepeat(-1);
    }
 
    // Update is called once per frame
    void Update()
    {
        
    }
}
