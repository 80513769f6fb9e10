/*
 * Sets up a second camera with a CameraEngine01: InitCamera places it at the engine's x offset and
 * its lowest y. After that, each LateUpdate only refreshes its orthographic size, and before
 * InitCamera, LateUpdate does nothing.
 */
using UnityEngine;

public class CameraSecondEngine : MonoBehaviour {
    public CameraEngine01 Engine;

    public void InitCamera(float objectWidth, float maxYPosObj, float minYPosObj, float offsetLowerFrac, float offsetUpperFrac, float redfac){
        Engine=new CameraEngine01(this.gameObject, objectWidth, maxYPosObj, minYPosObj, offsetLowerFrac, offsetUpperFrac, redfac);
        float dx=Engine.GetCamXPos(GameSettings.tileWidth);
        transform.position=new Vector3(0f,0f,transform.position.z);
        transform.Translate(new Vector3(dx, 0f, 0f));
        transform.position = new Vector3(transform.position.x, Engine.minYCamPos, transform.position.z);
        Debug.Log(" Camera Initiated");
        Debug.Log(" dX Cam = "+dx.ToString());
    }

    public void LateUpdate(){
        if(Engine!=null){
            Engine.UpdateOrthoSizeData();
            Engine.UpdateCamOrthoSize();
        }
    }
}
