/*
 * Fades a UI Image's alpha with iTween while keeping the RGB it had in Start. Each tween calls
 * SetValue on every update with the current alpha, and fades that end transparent disable the
 * Image once their time is up. Start must run before any fade, because the two colours are cached
 * there.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour
{
		Color Alphamin;
		Color Alphamax;
		public static Fade instance;
	
		// Use this for initialization
		void Start ()
		{
				Alphamin = GetComponent<UnityEngine.UI.Image> ().color;
				// Alpha 0 and alpha 1 copies of the Image's own colour; SetValue reuses only their
				// RGB.
				Alphamin = new Color (Alphamin [0], Alphamin [1], Alphamin [2], 0f);
				Alphamax = new Color (Alphamin [0], Alphamin [1], Alphamin [2], 1f);
				instance = GetComponent<Fade> ();
		}
	
		public void FadeIn (float sec)
		{
				GetComponent<UnityEngine.UI.Image> ().color = Alphamin;
				GetComponent<UnityEngine.UI.Image> ().enabled = true;
				iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", sec, "onupdate", "SetValue"));
		}
		public void FadeOut (float sec)
		{
				GetComponent<UnityEngine.UI.Image> ().color = Alphamax;
				GetComponent<UnityEngine.UI.Image> ().enabled = true;
				iTween.ValueTo (gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", sec, "onupdate", "SetValue"));
				Invoke ("setNonActive", sec);
		}
	
		public void FadeInOut (float sec)
		{
		        GetComponent<UnityEngine.UI.Image> ().color = Alphamin;
				GetComponent<UnityEngine.UI.Image> ().enabled = true;
				// With sec = 3 the Image fades in over 1 s and stays opaque until 1.5 s. It fades
				// out from 1.5 s to 2.5 s and is disabled at 3 s.
				iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", sec / 3, "onupdate", "SetValue"));
		        StartCoroutine (DelayMethod (sec / 2, delegate() {
				iTween.ValueTo (gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", sec / 3, "onupdate", "SetValue"));
				}));
				Invoke ("setNonActive", sec);
		}	
		void setNonActive(){
				GetComponent<UnityEngine.UI.Image> ().enabled = false;
		}
		void SetValue (float alpha)
		{
		        gameObject.GetComponent<UnityEngine.UI.Image> ().color =new Color(Alphamin[0], Alphamin[1], Alphamin[2], alpha);

		}
		
		IEnumerator DelayMethod (float waitTime, System.Action action)
		{ 
				yield return new WaitForSeconds (waitTime); 
				action (); 
		}		
}
