/*
 * Result popup. CreateWindow loads the Prefabs/Result prefab, stores its component in the static
 * `instance` and copies the given strings into `param` up to the shorter of the two arrays.
 * onTweetclick starts Share, which requests a screenshot, waits a frame, builds a Japanese clear
 * message with a hashtag from terrainName, courceName and bestTime, and passes it with the
 * screenshot path to SocialConnector. Destroy runs CallbackOnDestroy before destroying the window.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResultWindow : MonoBehaviour {

    public String terrainName=string.Empty;
    public String courceName=string.Empty;
    public String bestTime=string.Empty;


    public Text[] param;
    public delegate void Callback();
    public Callback CallbackOnDestroy;

    static IEnumerator _iEnumerator;

    public static ResultWindow instance = null;

    public void Destroy() {
        // CallbackOnDestroy must be assigned before this is called; calling an unassigned delegate
        // throws.
        CallbackOnDestroy();
        GameObject.Destroy(this.gameObject);
    }

    public static void CreateWindow(string[] parameta) {
        var obj = Instantiate(Resources.Load("Prefabs/Result")) as GameObject;

        instance = obj.GetComponent<ResultWindow>();
        // Extra prefab texts keep their prefab contents, and extra strings are dropped.
        for (var i = 0; i < instance.param.Length; i++){
            if (i < parameta.Length)
            {

                instance.param[i].text=parameta[i];
            }
        }
    }

    static IEnumerator DelayLog(float time,string mess,int i) {
            yield return new WaitForSeconds(time);
            instance.param[i].text = mess;
    }

    public void onTweetclick(){

        StartCoroutine(Share());
    }

    private IEnumerator Share()
    {
        // もしスクリーンショットなどの画像を投稿したいのなら指定のファイルが保存されるまでyieldするといいかも。
        ScreenCapture.CaptureScreenshot("screenShot.png");
        yield return null;

        String text = terrainName+"の"+courceName+"を"+bestTime+"でクリアした！！！ #ユニティちゃんとオリエンテーリング";

        String texture_url = Application.persistentDataPath + "/screenShot.png";

        yield return new WaitForEndOfFrame();
        // Web版でiOSやAndroidに投稿したいならtextureURLの指定をしなくてはいけない
        SocialConnector.SocialConnector.Share("",text,texture_url);

    }




}
