/*
 * Sets up the app on wake: fixes the frame timing, loads saved user data, builds the master data
 * and applies sensor and quality defaults on first launch; before the game starts it makes the
 * player laugh at random intervals.
 */
using UnityEngine;

public class AppMgr : MonoBehaviour
{
		public static AppMgr ist;
		public GameObject Fade;
		Master master = new Master ();
		float counter = 2.0f;
		// Use this for initialization
		void Awake ()
		{
				Application.targetFrameRate = 30;
				// With captureFramerate set, game time advances a fixed 1/30 s per frame, matching
				// the target rate.
				Time.captureFramerate = 30;
				ist = GetComponent<AppMgr> ();
				UserData.Load ();
				master.init(master);
				Invoke("firstin",3.0f);
				
				if (UserData._Launchtimes <= 0) {
						UserData.sensor_x_sensibility = 1.0f;
						UserData.sensor_y_sensibility = 1.0f;
						UserData.sensor_y_Default_inclination = 0.0f;
						UserData._isLowQuality = 0;
				}
		        UserData._Launchtimes++;
		}
	
		// Update is called once per frame
		void Update ()
		{
				TouchInfo touchInfo = TapTrigger.GetTouch ();
				if (touchInfo == TouchInfo.Began) {
				}
		        if(GameMgr.instance.isStart == false && counter < 0){
		            unityPlayerMove.instance.Playerlaugh();
		            // The int overload returns 2 to 7, so each next laugh comes 2 to 7 seconds
		            // later; the first comes about 2 seconds in.
		            counter = Random.Range(2, 8);
		        }
		        counter -= Time.deltaTime;
		}
		void firstin(){
		}
}
