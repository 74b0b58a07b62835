/*
 * Options screen that shows the sensor sensitivities, version and user name held in UserData.
 * Slider changes write to UserData only after Start has run. Name edits are saved to PlayerPrefs
 * at once, but slider changes are not saved here.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMgr : MonoBehaviour {
    public Slider xslider;
    public Slider yslider;

    public InputField username_field;

    public Text VersionText;

    bool isLoad = false;

	void Start () {

        xslider.value = UserData.sensor_x_sensibility;
        yslider.value = UserData.sensor_y_sensibility;

        // Setting slider values above can fire the change handler. Without this flag, setting x
        // first would copy y's slider default over the stored y value.
        isLoad = true;

        VersionText.text = "" + Application.version;

        username_field.text = UserData.UserName;
    }
	
    public void sliderValueChange(){
        
        if (isLoad)
        {
            UserData.sensor_x_sensibility = xslider.value;
            UserData.sensor_y_sensibility = yslider.value;
        }
    }

    public void inputfieldStringChange(){

        UserData.UserName = username_field.text;

        Save();
    }



    public void Save() {
        UserData.Save();
    }
}
