/*
 * Maps the saved low-quality flag to a quality level, toggles and saves it from the UI, and shows
 * the current setting as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageQuality : MonoBehaviour
{
		public Terrain UserTerrain;
		public Text text;
	
		// Use this for initialization
		void Start ()
		{
				SetQuality (UserData._isLowQuality);
		}
	
		public void SetQuality (int quality)
		{
				// Flag 0 selects quality level 1; any other value selects level 0.
				if (quality == 0) {
						QualitySettings.SetQualityLevel (1);
				} else {
						QualitySettings.SetQualityLevel (0);
				}
				
				setText();
		}

		public void ShadowOnOff ()
		{
				if (UserData._isLowQuality == 0) {
						UserData._isLowQuality = 1;
						SetQuality (1);
				} else {
						UserData._isLowQuality = 0;
						SetQuality (0);
				}
		
		setText();
		UserData.Save();
		}

		/// <summary>
		/// Reads the saved flag, not the value passed to SetQuality.
		/// </summary>
		public void setText(){
				if (UserData._isLowQuality == 1) {
						text.text = "nowQuality:Low";
				} else {
						text.text = "nowQuality:High";
				}
		}

}
