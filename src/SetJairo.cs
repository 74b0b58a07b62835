using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Calibration screen: the phone picture follows the saved resting tilt, and Setinclination stores
/// the current tilt as neutral.
/// </summary>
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
				// Adds the tilt to the raw z component, so the picture turns with the offset but
				// not by a matching angle.
				Quaternion quater = new Quaternion (DefaultQuaternion.x, DefaultQuaternion.y, DefaultQuaternion.z + UserData.sensor_y_Default_inclination, DefaultQuaternion.w);
				smpImage.GetComponent<RectTransform> ().rotation = quater;
		}

		public void Setinclination ()
		{
				UserData.sensor_y_Default_inclination = Input_Acceration.instance.accerlate ().y;
		}

		public void destroyPrefab ()
		{
				gameObject.SetActive (false);
		}
	
		public static void SetInstance ()
		{
				if (SingletonMonoBehaviour<SetJairo>.Instance == null) {
				
				} else {
						SingletonMonoBehaviour<SetJairo>.Instance.gameObject.SetActive (true);
				}
		} 
	
}
