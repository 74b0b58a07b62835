/*
 * Static input helpers that treat the mouse in the editor and the first touch on a device the same
 * way. GetTouch reports the press state as TouchInfo, GetTouchPosition gives the screen position
 * or zero when nothing is pressed, and GetTouchWorldPosition converts that position with a camera.
 */
using UnityEngine;

public static class TapTrigger{


    /// <summary>
    /// タッチした情報
    /// </summary>
    /// <returns></returns>
    public static TouchInfo GetTouch(){

        if (Application.isEditor) {
            // The press frame also satisfies GetMouseButton, so Down is tested first to report
            // Began. On the release frame GetMouseButton is false, which lets Ended be reached.
            if (Input.GetMouseButtonDown (0)) {
                return TouchInfo.Began;
            } else if (Input.GetMouseButton (0)) {
                return TouchInfo.Moved;
            } else if (Input.GetMouseButtonUp (0)) {
                return TouchInfo.Ended;
            }
        } else {
            if (Input.touchCount > 0) {
                // The cast keeps TouchPhase's numeric value, so TouchInfo values must line up with
                // TouchPhase's.
                return (TouchInfo)Input.GetTouch (0).phase;
            }
        }

        return TouchInfo.None;
    }


    /// <summary>
    /// Reused buffer; only x and y are written, so z stays 0.
    /// </summary>
    static Vector3 TouchPosition = Vector3.zero;


    /// <summary>
    /// タッチした位置を取得
    /// </summary>
    /// <returns>The touch position.</returns>
    public static Vector3 GetTouchPosition(){

		// エディタ上でテストをしているかどうか
		if (Application.isEditor) {

            //タッチの状態を取得する
            TouchInfo touchInfo =  GetTouch();

            //マウスが押されていてもいなくても
            //タッチした状態に何も起きていないなら
            if (touchInfo == TouchInfo.None) {
                //何もしない
            }
            //何かしらタッチがあったらタッチ位置を返します
            else {
                return Input.mousePosition;
            }
        } else {

			if (Input.touchCount > 0) {

                Touch touch = Input.GetTouch(0);

                TouchPosition.x = touch.position.x;
                TouchPosition.y = touch.position.y;

				return TouchPosition;
			}
		}
        //もしタッチされていなかったら0を返す
        return Vector3.zero;

    }


    /// <summary>
    /// タッチした位置からワールド座標を出す
    /// </summary>
    /// <returns>The touch world position.</returns>
    /// <param name="camera">Camera.</param>
    public static Vector3 GetTouchWorldPosition(Camera camera){

		// The screen point has z 0, so the result is the world point at zero distance from the
		// camera.
		return camera.ScreenToWorldPoint(GetTouchPosition());

    }







}
