/*
 * Yes/no dialog. CreateWindow loads the Prefabs/SelectWindow prefab, fills its texts and title and
 * stores the callback. PushButton passes the chosen bool to that callback and then destroys the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectWindow : MonoBehaviour {

    public Text[] param;

    public Text title;

    public delegate void Callback(bool value);
    public Callback CallbackOnPush;

   

    public static void CreateWindow(string[] parameta,string titletx,Callback callback) {
        var obj = Instantiate(Resources.Load("Prefabs/SelectWindow")) as GameObject;

        // The bound is the number of strings, so the prefab's param array must have at least that
        // many entries.
        for (var i = 0; i < parameta.Length; i++){
            if (i < parameta.Length)
            {

                obj.GetComponent<SelectWindow>().param[i].text = parameta[i];
            }
        }

        obj.GetComponent<SelectWindow>().title.text = titletx;
        obj.GetComponent<SelectWindow>().CallbackOnPush = callback;
    }


    public void PushButton(bool value) {

        CallbackOnPush(value);

        GameObject.Destroy(this.gameObject);
    }
}
