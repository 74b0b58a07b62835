/*
 * Race menu with two levels, terrains and then courses, each a ScrollContentMgr list pushed onto
 * the Backbutton stack. A terrain is unlocked by playing course slot 2 of the one before it, and a
 * course is unlocked by playing the course before it. The course page shows names, floored path
 * lengths, best times as mm:ss:cc and rank letters, and colours rows by index. Choosing a course
 * starts the race through GameMgr, hides Tab and clears the page stack with no animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class raceUI : MonoBehaviour {

    public GameObject Tab;
    public GameObject terraincEl;
    public GameObject courceEl;
    public GameObject terrainParent;
    public GameObject CourceParent;
    public Backbutton back;

    int terrainId = 0;
    int courceId = 0;

    private ScrollContentMgr TerrainList = new ScrollContentMgr();
    private ScrollContentMgr CourceList = new ScrollContentMgr();
    public Text subtitle;

    public void isActiveObj(bool mes) {
        if (mes) {
            this.gameObject.SetActive(true);
            generateTerrainPage();
            
        }
    }

    public void generateTerrainPage() {
        // Same unlock rule as the free-run menu, but it checks course slot 2 of each terrain.
        int CmpTerrainNum=1;
        for (var i=0;i<Master.TerrainCount;i++) {
            if (UserData.PlayCourseLog[i * 10 + 2] > 0) {
                CmpTerrainNum = i+2;
            }
        }
        if (CmpTerrainNum > Master.TerrainCount) { CmpTerrainNum = Master.TerrainCount; }

        TerrainList.RemoveContentList();
        TerrainList.GenerateContentList(terraincEl, CmpTerrainNum, receive,true);

        TerrainList.SetTextToObj<string>(Master.ist.TerrainData.Name, 0);

        back.PushnewPage(terrainParent);
        subtitle.text = "ステージ";



    }

    public void GenerateCourcePage() {

        subtitle.text = "コース";
        // Shows up to one past the highest played course, at least 1 and capped at the course
        // count. For example, 5 courses with slots 0 and 1 played gives 3 entries.
        int CmpResultNum = Master.ist.CourseData[terrainId].CourceNum;
        int CmpCourceNum=1;
        for (var i = 0; i < CmpResultNum; i++){
            if (UserData.PlayCourseLog[terrainId * 10 +i] > 0) {
                CmpCourceNum = i+2;
            }
        }
        if (CmpCourceNum > CmpResultNum) { CmpCourceNum = CmpResultNum; }

        CourceList.RemoveContentList();
        CourceList.GenerateContentList(courceEl, CmpCourceNum, receiveCource,false);

        List<string> strli = new List<string>();

        strli.AddRange(Master.ist.CourseData[terrainId].Coursename);
        CourceList.SetTextToObj<string>(strli, 0);

        // One floored length per course is passed for every course; only as many as there are
        // clones get written.
        CourceList.SetTextToObj<float>(calcDistanceList(Master.ist.CourseData[terrainId].CorsePostLis), 1);

        strli = new List<string>();
        // Times and ranks are built for every course, while SetTextToObj and SetRank write only to
        // the clones that exist.
        for(var i=0;i<CmpResultNum;i++){
            strli.Add(TimetoString(UserData.StageBestTime[i + terrainId * 10]));

        }

        CourceList.SetTextToObj<string>(strli, 2);

        List<int> li = new List<int>();

        for (var i = 0; i < CmpResultNum; i++)
        {
            // Uses the unfloored path length; a best time of 0 gives rank 0, which shows as "-".
            li.Add(UserData.CalcRank(UserData.calcDistance(Master.ist.CourseData[terrainId].CorsePostLis[i].postPos), UserData.StageBestTime[i + terrainId * 10]));
        }

        // Rows 0 to 2 keep the template colour, rows 3 to 5 get the first colour, and the second
        // call overrides rows from 6 on.
        CourceList.SetColor(new Color(0.8f, 0.5f, 0.2f, 0.8f),3);
        CourceList.SetColor(new Color(0.3f, 0.5f, 0.9f, 0.8f),6);

        CourceList.SetRank(li);

        back.PushnewPage(CourceParent);
    }

    /// <summary>
    /// Same polyline sum as UserData.calcDistance, but each total is floored.
    /// </summary>
    private List<float> calcDistanceList(List<posList> point) {

        List<float> distances = new List<float>();

        for(int i=0;i<point.Count;i++){

            var dist = 0f;

            for(int j=1;j<point[i].postPos.Count;j++){
                Vector2 prev = point[i].postPos[j - 1];
                Vector2 next = point[i].postPos[j];
                dist += Vector2.Distance(prev, next);
            }
            distances.Add(Mathf.Floor(dist));
        }

        return distances;
    }




    public void receive() {
        
        terrainId = TerrainList.selectid;
        GenerateCourcePage();
        Debug.Log("selectedTerrain");
    }

    public void receiveCource() {

        courceId = CourceList.selectid;

        GameMgr.instance.StartGame(terrainId,courceId);

        Tab.SetActive(false);
        // Empties the page stack instantly so the menus are closed while the race runs.
        back.backTopFast();
        Debug.Log("startGame"+courceId);
    }



    /// <summary>
    /// Formats as minutes:seconds:hundredths, caching the two-digit minute and second strings in
    /// TimeToStringData between calls. For example, 125.5 gives 2 minutes, 5 seconds and 12550 %
    /// 100 = 50, so "02:05:50".
    /// </summary>
    string TimetoString(float time)
    {
        if (TimeToStringData.minute != (int)time / 60)
        {
            TimeToStringData.minute = (int)time / 60;
            TimeToStringData.mstring = ((int)time / 60).ToString("00");
        }
        if (TimeToStringData.second != (int)time % 60)
        {
            TimeToStringData.second = (int)time % 60;
            TimeToStringData.sstring = ((int)time % 60).ToString("00");
        }


        return TimeToStringData.mstring + ":" + TimeToStringData.sstring + ":" + (((int)(time * 100) % 100).ToString("00"));
    }


    





}
