/*
 * Eases TargetCam toward a point behind the player while GameMgr.instance.isStart is true, and
 * toward a point in front of the player otherwise. It aims the camera at the player's upper body
 * each frame.
 */
using UnityEngine;

public class PlayerBackCam : MonoBehaviour
{
    public GameObject player;
    public Camera TargetCam;
    public float upmode;

    public static PlayerBackCam instance;
    public bool isUnderTerrain;
    public float scale=2;//小さいほど近く
    public float cameraSpeed = 0.01f;
    // Use this for initialization
    void Start()
    {
        // The static instance lets other scripts reach this camera without a reference.
        instance = GetComponent<PlayerBackCam>();
        TargetCam.transform.position = player.transform.position;//チェイスカメラ位置設定
    }
    //ゲーム終了後　シュートカメラの行き先を次の落下地点に設定
    public void setInitialCam()
    {
        TargetCam.transform.position = player.transform.position + new Vector3(0, 10, 0);
    }
    // Update is called once per frame
    void Update()
    {
        if (GameMgr.instance.isStart==true)
        {
            charaChaseCam();
        }
        else { charashotCam(); }
    }
    private void charaChaseCam()
    {
        Vector3 playerpos = player.transform.position;
        Vector3 vec = unityPlayerMove.instance.GetplayerForVector() * -1;
        // The target lies scale times the backward vector from the player; a larger scale places
        // the camera farther away.
        Vector3 newpos=playerpos+scale*vec;
        newpos.y = newpos.y+1.5f - upmode;
        // Under terrain the target rises by another 1.9 minus upmode, so with upmode 0 the total
        // lift is 3.4.
        if(isUnderTerrain == true)newpos.y = newpos.y + 1.9f-upmode;
        // The Lerp factor is cameraSpeed times the frame time, so the camera covers only a small
        // fraction of the gap each frame.
        TargetCam.transform.position = Vector3.Lerp(TargetCam.transform.position, newpos, cameraSpeed*Time.deltaTime);
        TargetCam.transform.LookAt(player.transform.position + new Vector3(0, upmode/2+1.3f, 0));
    }

    private void charashotCam()
    {
        Vector3 playerpos = player.transform.position;
        Vector3 vec = unityPlayerMove.instance.GetplayerForVector();
        Vector3 newpos = playerpos + scale * vec;
        newpos.y = newpos.y + 1.5f - upmode;
        TargetCam.transform.position = Vector3.Lerp(TargetCam.transform.position, newpos, cameraSpeed * Time.deltaTime);
        TargetCam.transform.LookAt(player.transform.position + new Vector3(0, 1.3f, 0));
    }


    public Vector3 Getcamerapos()
    {
        return this.transform.position;
    }
    public Vector3 GetCamBackwardVector()
    {
        return unityPlayerMove.instance.GetplayerForVector()*-1f;
    }
    public void onclick()
    {
        // Setting upmode to 1.4 lowers the chase target by 1.4 and raises the chase look point by
        // 0.7.
        upmode = 1.4f;
    }
}
