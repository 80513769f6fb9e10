/*
 * Recomputes the camera's vertical position limits whenever this RectTransform's size changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnScreenDimensionsChange : MonoBehaviour
{
	public CameraMainEngine cam;
    void OnRectTransformDimensionsChange()
    {
        cam.Engine.UpdateMaxMinYCamPos();
    }
}
