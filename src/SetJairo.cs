/*
 * Shows a phone picture tilted by the saved forward-tilt baseline, and lets the player store the
 * current accelerometer y reading as that baseline.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class SetJairo : SingletonMonoBehaviour<SetJairo>
{
		[SerializeField] public Image smpImage;
		Quaternion DefaultQuaternion;

		private void Start ()
		{
				DefaultQuaternion = smpImage.GetComponent<RectTransform> ().rotation;
        
		}

		void Update ()
		{
				// Turns the picture about z by the angle whose sine is the saved tilt.
				smpImage.GetComponent<RectTransform> ().rotation = DefaultQuaternion * Quaternion.Euler (0, 0, Mathf.Asin (Mathf.Clamp (UserData.sensor_y_Default_inclination, -1, 1)) * Mathf.Rad2Deg);
		}

		public void Setinclination ()
		{
				// unityPlayerMove.GetPlayerInput subtracts this value from the tilt, so the pose
				// held now becomes zero forward input.
				UserData.sensor_y_Default_inclination = Input_Acceration.instance.accerlate ().y;
		}

		public void destroyPrefab ()
		{
				gameObject.SetActive (false);
		}
	
		public static void SetInstance ()
		{
				// When no instance exists nothing happens; otherwise the existing one is
				// reactivated.
				if (SingletonMonoBehaviour<SetJairo>.Instance == null) {
				
				} else {
						SingletonMonoBehaviour<SetJairo>.Instance.gameObject.SetActive (true);
				}
		} 
	
}
