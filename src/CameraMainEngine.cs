/*
 * Drives the main camera through a CameraEngine02 object built in InitCamera, which must run
 * before any other method here uses Engine. Every LateUpdate runs after objects have moved in
 * Update. In it the engine refreshes the orthographic size, then adjusts the camera height for
 * screen resizes and for the player's y position. A game-start coroutine sweeps the camera from
 * the top of its range to the bottom. MoveCameraUp and MoveCameraDown move it by hand within the
 * same limits.
 */
using UnityEngine;
using System.Collections;

public class CameraMainEngine : MonoBehaviour {
    public CameraEngine02 Engine;
    public Game game;
    bool cameraStart=false;
    /// <summary>
    /// Screen size history: index 0 holds the previous frame's value and index 1 the current one.
    /// Both are shifted each LateUpdate so the engine can compare them.
    /// </summary>
    int[] screenHHist=new int[2]{Screen.height,Screen.height};
    int[] screenWHist=new int[2]{Screen.width,Screen.width};
    float camSpeed=10f;

    public void InitCamera(float objectWidth, float maxYPosObj, float minYPosObj, float offsetLowerFrac, float offsetUpperFrac, float redfac){
        cameraStart=true;
        Engine=new CameraEngine02(this.gameObject, objectWidth, maxYPosObj, minYPosObj, offsetLowerFrac, offsetUpperFrac, redfac);
        float dx=Engine.GetCamXPos(GameSettings.tileWidth);
        transform.position=new Vector3(0f,0f,transform.position.z);
        transform.Translate(new Vector3(dx, 0f, 0f));
        Debug.Log(" Camera Initiated");
        Debug.Log(" dX Cam = "+dx.ToString());
    }

    public void LateUpdate(){
        if(Engine!=null){
            screenHHist[0]=screenHHist[1];
            screenHHist[1]=Screen.height;
            screenWHist[0]=screenWHist[1];
            screenWHist[1]=Screen.width;
            Engine.UpdateOrthoSizeData();
            Engine.UpdateCamOrthoSize();
            // The resize response also receives cameraStart and whether the player is moving, so
            // it can behave differently during the opening sweep and while the player walks.
            Engine.CameraYPosRespondToResizing(screenHHist, screenWHist, cameraStart, game.pl.playerMoving);
            Engine.CameraYPosRespondToSplitting(game.pl.transform.position.y);
        }
    }

    IEnumerator Cor_CameraGameStart(float duration){
        transform.position = new Vector3(transform.position.x, Engine.maxYCamPos, transform.position.z);
        Engine.MoveCameraToTarget(0.0f, Engine.minYCamPos, duration, 1);
        yield return new WaitForSeconds(duration+0.1f);
        // cameraStart stays true for the sweep's duration plus 0.1 s, and LateUpdate passes it to
        // the engine on every frame until then.
        cameraStart=false;
    }

    public void MoveCameraOnGameStart(float duration){
        StartCoroutine(Cor_CameraGameStart(duration));
    }

    public void MoveCameraUp(){
        if(transform.position.y < Engine.maxYCamPos){
            // Moves camSpeed units per second, about 0.17 units per frame at 60 fps; the check
            // below clamps any overshoot back to the limit.
            transform.Translate(new Vector3(0f, Time.deltaTime*camSpeed, 0f));   
        }
        if(transform.position.y > Engine.maxYCamPos){
            transform.position = new Vector3(transform.position.x, Engine.maxYCamPos, transform.position.z);
        }
    }

    public void MoveCameraDown(){
        if(transform.position.y > Engine.minYCamPos){
            transform.Translate(new Vector3(0f, -Time.deltaTime*camSpeed, 0f));   
        }
        if(transform.position.y < Engine.minYCamPos){
            transform.position = new Vector3(transform.position.x, Engine.minYCamPos, transform.position.z);
        }
    }
}
