/*
 * Fills the record screen's texts from UserData when OnActivate is called. It shows the name, play
 * count and distances, and a count of cleared courses against the total number of courses in
 * Master's course data.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordMgr : MonoBehaviour {

    public Text t_name;

    public Text t_playcount;

    public Text t_playingtime;

    public Text t_runningTotaldistance;

    public Text t_runningdistance;

    public Text t_ClearCourceNum;

    public Text t_X_Num;

    public Text t_S_Num;
    public Text t_A_Num;
    public Text t_B_Num;
    public Text t_C_Num;
    public Text t_D_Num;
    public Text t_E_Num;
    public Text t_F_Num;




    public void OnActivate() {

        t_name.text=UserData.UserName;

        t_playcount.text = "" + UserData._PlayTimes;

        t_runningdistance.text = "" + UserData._RunDistance.ToString("0.0");
        t_runningTotaldistance.text = "" + UserData._RuntotalDistance.ToString("0.0");

        var listNum = 0;

        // Sums CourceNum over the CourseData entries, using the TerrainData count as the bound.
        for(var i = 0; i < Master.ist.TerrainData.Count; i++) {
            listNum += Master.ist.CourseData[i].CourceNum;
        }

        var num = 0;
        // PlayCourseLog has ten slots per terrain at i*10+j, so terrain 2, course 3 is slot 23.
        // Any slot above zero counts as cleared.
        for (var i = 0; i < Master.TerrainCount; i++)
        {
            for (var j = 0; j < 10; j++) {
                if (UserData.PlayCourseLog[i * 10 + j] > 0) {
                    num++;
                }
            }
        }

        t_ClearCourceNum.text = "" + num + "/" + listNum;




    }
}
