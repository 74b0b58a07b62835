/*
 * Free-run stage menu. On activation it counts the unlocked terrains, rebuilds the terrain list
 * with ScrollContentMgr, labels the entries with terrain names and pushes the page onto the
 * Backbutton stack. Choosing a terrain starts a free run through GameMgr and hides Tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class freerunUI : MonoBehaviour {

    public GameObject Tab;
    public GameObject terraincEl;
    public GameObject terrainParent;
    public Backbutton back;

    public int terrainId = 0;


    private ScrollContentMgr TerrainList = new ScrollContentMgr();
    public Text subtitle;

    public void isActiveObj(bool mes) {
        if (mes) {
            this.gameObject.SetActive(true);
            generateTerrainPage();
            
        }
    }

    public void generateTerrainPage() {

        // A played course slot 1 on terrain i unlocks the list up to i+2 entries, with at least 1
        // and capped at TerrainCount. For example, terrain 0 played with TerrainCount 3 gives 2
        // entries.
        int CmpTerrainNum = 1;
        for (var i = 0; i < Master.TerrainCount; i++) {
            if (UserData.PlayCourseLog[i * 10 + 1] > 0) {
                CmpTerrainNum = i+2;
            }
        }
        if (CmpTerrainNum > Master.TerrainCount) { CmpTerrainNum = Master.TerrainCount; }

        // Clears the clones from an earlier visit so reopening the page does not add duplicates.
        TerrainList.RemoveContentList();
        TerrainList.GenerateContentList(terraincEl, CmpTerrainNum, receive, true);

        TerrainList.SetTextToObj<string>(Master.ist.TerrainData.Name, 0);

        back.PushnewPage(terrainParent);
        subtitle.text = "ステージ";



    }


    public void receive() {
        
        // selectid has already been set by the list's click handler before this runs.
        terrainId = TerrainList.selectid;

        GameMgr.instance.startFreeRun(terrainId);

        Tab.SetActive(false);
    }





}
