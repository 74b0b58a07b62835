/*
 * Runs one play session on a generated terrain, from setup to results and cleanup. StartGame
 * (course mode) or startFreeRun builds the terrain through Generator, creates pl, mgr and the map,
 * places the player, then calls startCount, whose delayed callbacks set isRaceStart and start the
 * timer. While isStart is true, Update moves the player, tracks its cell in pl, drives the map and
 * player icon, checks the camera against the terrain and refreshes the timer. Post objects report
 * hits to GetCollision, which advances pl.nextpostNo and calls FinishGame at the last post.
 * StopGame pauses by clearing isStart, and returnMenu destroys everything a start created, so a
 * start must run before isStart is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMgr : MonoBehaviour
{

    /// <summary>
    /// World units per terrain cell, used to convert both ways between cell coordinates and world
    /// positions; for example, if Generator.scale were 2, cell (10, 20) would sit at world x 20, z
    /// 40.
    /// </summary>
    public static float tzoom = 4f / Generator.scale;



    public GameObject BaseCanvas;
    public GameObject MapWindow;

    public GameObject Tab;

    public Terrain Target;
    public GameObject Player;

    public RawImage maptex;
    public Text tx_timer;
    public RectTransform playericon;

    public Fade Fade;

    public GameObject LoadingWindow;
    public Slider distanceSlider;

    /// <summary>
    /// Where the player icon is put at the start of every Update, before it is moved to the
    /// player's map position when the icon is being shown.
    /// </summary>
    private Vector3 DefaultPlayerIconanchoredPosition = new Vector3(-300, -300, 0);

    private Generator mgr;


    private Displaytexture Cmap;
    public RealTimeData pl;
    public StageData sData;


    /// <summary>
    /// Set in Start, so other scripts can reach this manager only after Start has run.
    /// </summary>
    public static GameMgr instance;


    /// <summary>
    /// isStart gates all of Update; isRaceStart is set only after the countdown and gates player
    /// input and the tutorial.
    /// </summary>
    public bool isStart = false;
    public bool isRaceStart = false;
    /// <summary>
    /// Set when the player stands still for more than 4 seconds, or every frame in free run and on
    /// courses 0 to 2; a delayed callback started in Update clears it again.
    /// </summary>
    public bool isPlayerIcondisplay = false;
    public bool isfreerun = false;


    /// <summary>
    /// postObj holds world objects (posts, decoys, the tutorial panel), while circleObj and lineObj
    /// hold map UI markers; returnMenu destroys the contents of all three.
    /// </summary>
    public List<GameObject> postObj;
    public List<GameObject> circleObj;
    public List<GameObject> lineObj;

    public bool isunderCam;


    /// <summary>
    /// Index 0 holds the formatted best time and index 1 this run's time, as passed to
    /// ResultWindow.CreateWindow.
    /// </summary>
    private string[] Resulttext = new string[2];



    private chutrialMgr chutrial;


    /// <summary>
    /// Assigns the static instance and, when no icon was wired in the inspector, creates one from
    /// the cursor prefab as a child of the map image.
    /// </summary>
    void Start()
    {

        // GetComponent returns the first GameMgr on this GameObject.
        instance = this.GetComponent<GameMgr>();

        if (playericon == null)
        {
            playericon = ((GameObject)Instantiate(Resources.Load("Prefabs/cursor"), maptex.GetComponent<RectTransform>())).GetComponent<RectTransform>();
        }

    }

    /// <summary>
    /// Builds a course run. Generator is created before the player is placed because the player's
    /// height comes from mgr.GetHeight. Post 0 is the start and gets only a map triangle. Every
    /// later post gets a collidable object tagged with its index, a numbered map circle and, when
    /// far enough from the previous post, a map line.
    /// </summary>
    public void StartGame(int terrainid, int courceid)
    {
        chutrial = new chutrialMgr();

        SingletonMonoBehaviour<TutrialMgr>.Instance.resetStep();


        isfreerun = false;
        isStart = true;
        MapWindow.SetActive(true);

        pl = new RealTimeData(courceid, terrainid);
        // The post list needs at least two entries, because the start triangle's angle is taken
        // from pos[0] to pos[1].
        sData = new StageData(Master.ist.CourseData[terrainid].CorsePostLis[courceid].postPos);

        sData.postnum = sData.pos.Count;

        mgr = new Generator(Target, terrainid, true);

        // Cell coordinates become world x and z by multiplying by tzoom; the height sample is
        // scaled by 100 for the player here, while SetStartObj scales by 128.
        Player.transform.position = new Vector3(sData.pos[0].x * tzoom, mgr.GetHeight((int)sData.pos[0].x, (int)sData.pos[0].y) * 100, sData.pos[0].y * tzoom);

        postObj = new List<GameObject>();
        circleObj = new List<GameObject>();
        lineObj = new List<GameObject>();



        GameObject startcircle = Instantiate(Resources.Load("Prefabs/triangle"), maptex.GetComponent<RectTransform>()) as GameObject;
        startcircle.GetComponent<RectTransform>().anchoredPosition = GetViewPos(sData.pos[0].x, sData.pos[0].y);
        // The triangle points along the first leg; for example, from (0,0) to (10,10) atan2 gives
        // 45 degrees.
        float angle = Mathf.Atan2(sData.pos[1].y - sData.pos[0].y, sData.pos[1].x - sData.pos[0].x) * 180 / Mathf.PI;
        startcircle.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 1), angle);
        circleObj.Add(startcircle);


        for (int i = 0; i < sData.pos.Count; i++)
        {

            // Post 0 is the start position, so no collidable object or circle is made for it.
            if (i == 0) continue;

            SetStartObj(sData.pos[i].x, sData.pos[i].y, i);



            if (i == 1)
            {
                // At i == 1 the last entry in postObj is post 1 itself, because the decoys for
                // this post are added only after this point, so the player starts facing the first
                // checkpoint.
                Player.transform.LookAt(postObj[postObj.Count - 1].transform);
            }

            // Courses 6 and up surround each post with 11 decoys (j from 0 to 10). Each one is
            // offset by 7.5, 15 or 22.5 cells on each axis with a random sign. Decoys are tagged
            // -1 instead of a post index.
            if (courceid >= 6)
            {
                for (int j = 0; j <= 10; j++)
                {
                    float x1 = UnityEngine.Random.Range(1, 4) * 7.5f;
                    float y1 = UnityEngine.Random.Range(1, 4) * 7.5f;
                    float signx = 1 - UnityEngine.Random.Range(0, 2) * 2;
                    float signz = 1 - UnityEngine.Random.Range(0, 2) * 2;
                    x1 *= signx;
                    y1 *= signz;
                    if(x1==0 && y1== 0)
                    {
                        x1 += 10+2;
                    }
                    SetStartObj(sData.pos[i].x + x1, sData.pos[i].y + y1, -1);
                }
            }


            GameObject circleobj = Instantiate(Resources.Load("Prefabs/circle"), maptex.GetComponent<RectTransform>()) as GameObject;
            
            // The final post uses a different sprite and an empty label, while the others show
            // their index.
            if(i == sData.pos.Count - 1)
            {
                circleobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/circle2");
            }

            circleobj.transform.GetChild(0).GetComponent<Text>().text = "" + i;
            if(i == sData.pos.Count - 1)
            {
                circleobj.transform.GetChild(0).GetComponent<Text>().text = "";
            }

            circleobj.GetComponent<RectTransform>().anchoredPosition = GetViewPos(sData.pos[i].x, sData.pos[i].y);

            circleObj.Add(circleobj);




            if (i > 0)
            {
                // x2 is twice the leg length. A line is drawn only when the leg is longer than 9
                // cells, and its x scale is the length minus 9. For example, from (0,0) to (30,40)
                // the length is 50, the scale is 41, and the line sits at the midpoint (15,20),
                // which is map position (30,40).
                float x2 = 2 * Mathf.Sqrt(Mathf.Pow(sData.pos[i].x - sData.pos[i - 1].x, 2) + Mathf.Pow(sData.pos[i].y - sData.pos[i - 1].y, 2));

                if ((x2 / 2) - 9 > 0)
                {
                    float angle2 = Mathf.Atan2(sData.pos[i].y - sData.pos[i - 1].y, sData.pos[i].x - sData.pos[i - 1].x) * 180 / Mathf.PI;
                    GameObject line = Instantiate(Resources.Load("Prefabs/line"), maptex.GetComponent<RectTransform>()) as GameObject;
                    line.GetComponent<RectTransform>().anchoredPosition = GetViewPos((sData.pos[i].x + sData.pos[i - 1].x) / 2, (sData.pos[i].y + sData.pos[i - 1].y) / 2);
                    line.GetComponent<RectTransform>().localScale = new Vector2((x2 / 2) - 9, 1.3f);
                    line.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 1), angle2);

                    lineObj.Add(line);
                }
            }
        }

        // Terrain 0 holds the tutorial courses, and each of them gets a signboard panel.
        if (terrainid == 0)
        {
            setChutrialObj(courceid);
        }
        

        Cmap = new Displaytexture();
        Cmap.GenerateMap(maptex, terrainid);

        distanceSlider.gameObject.SetActive(true);
        distanceSlider.value = 0;

        PlayerBackCam.instance.setInitialCam();
        // The 3D view is limited to the lower 70% of the screen, leaving the top for the map.
        PlayerBackCam.instance.GetComponent<Camera>().rect = new Rect(0, 0, 1, 0.7f);

        
        startCount();
    }

    /// <summary>
    /// Places the tutorial panel at a fixed world spot per course (course 0 uses the defaults). The
    /// height is sampled at the containing cell, scaled by 128 and lifted by 1.4. The panel is
    /// added to postObj so returnMenu destroys it. EvalTree tests the same x and z spots.
    /// </summary>
    private void setChutrialObj(int courceid)
    {
        Vector3 textAngle = new Vector3(0, -190, 0);
        float x1 = 2.4f;
        float z1 = 5;
        if (courceid == 1)
        {
            x1 = 202.4f;
            z1 = 53;

        }
        if (courceid == 2)
        {
            x1 = 242.4f;
            z1 = 83;

        }
        if (courceid == 3)
        {
            x1 = 32.4f;
            z1 = 207;

        }
        Texture texture = Resources.Load("Textures/ChutrialTexture/Chut" + courceid) as Texture;

        // World x and z are divided by tzoom to get the cell used for the height lookup.
        int tex_x1 = (int)Mathf.Floor(x1 / tzoom);
        int tex_z1 = (int)Mathf.Floor(z1 / tzoom);


        GameObject panel = Instantiate<GameObject>((GameObject)Resources.Load("Prefabs/Panel"), new Vector3(x1, mgr.GetHeight(tex_x1, tex_z1) * 128f + 1.4f, z1), Quaternion.identity);
        panel.GetComponent<Transform>().Rotate(textAngle);
        panel.GetComponent<Transform>().GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = texture;
        postObj.Add(panel);
    }

    /// <summary>
    /// Step machine for the course 0 tutorial. chutrialStep advances when a message is shown, and
    /// befchutrialStep catches up only after a delay, so a new message appears only when the two
    /// are equal. isPlay keeps the same delayed advance from being scheduled again on later frames.
    /// Example: with step 2 and bef 1, the player turns right, 3 seconds later bef becomes 2, the
    /// window is destroyed, and the next call shows the step 3 message.
    /// </summary>
    private void ChutrialOrder(int courceid)
    {
        Debug.Log("chutrialStep:" + chutrial.chutrialStep + "  befchutrialStep:" + chutrial.befchutrialStep);
        if (!isRaceStart)
        {
            return;
        }

        if (courceid == 0)
        {
            // Before step 2 the player's input is zeroed, so the player cannot move yet.
            if (chutrial.chutrialStep < 2)
            {
                unityPlayerMove.instance.inputVertical = 0;
                unityPlayerMove.instance.inputHorizontal = 0;
            }
            if (chutrial.befchutrialStep == 1 && chutrial.chutrialStep == 2 && unityPlayerMove.instance.inputHorizontal > 0 && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(3, () =>
                {
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                    Destroy(chutrial.messagewin);
                }));
                chutrial.isPlay = true;
            }
            if (chutrial.befchutrialStep == 2 && chutrial.chutrialStep == 3 && !chutrial.isPlay && unityPlayerMove.instance.inputVertical > 0)
            {
                StartCoroutine(DelayMethod(5, () =>
                {
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                    Destroy(chutrial.messagewin);
                }));
                chutrial.isPlay = true;
            }
            if (chutrial.befchutrialStep == 3 && chutrial.chutrialStep == 4 && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(7, () =>
                {
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                    Destroy(chutrial.messagewin);
                }));
                chutrial.isPlay = true;
            }
            if (chutrial.befchutrialStep == 4 && chutrial.chutrialStep == 5 && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(7, () =>
                {
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                    Destroy(chutrial.messagewin);
                }));
                chutrial.isPlay = true;
            }
            if (chutrial.befchutrialStep == 5 && chutrial.chutrialStep == 6 && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(7, () =>
                {
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                    Destroy(chutrial.messagewin);
                }));
                chutrial.isPlay = true;
            }
            if (chutrial.befchutrialStep == 6 && chutrial.chutrialStep == 7 && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(7, () =>
                {
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                    Destroy(chutrial.messagewin);
                }));
                chutrial.isPlay = true;
            }
            // This transition also waits until pl.nextpostNo passes 1, that is, until the first
            // checkpoint has been reached.
            if (chutrial.befchutrialStep == 7 && chutrial.chutrialStep == 8 && !chutrial.isPlay && pl.nextpostNo > 1 && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(1, () =>
                {
                    Destroy(chutrial.messagewin);
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                }));
                chutrial.isPlay = true;
            }

            if (chutrial.befchutrialStep == 8 && chutrial.chutrialStep == 9 && !chutrial.isPlay && !chutrial.isPlay)
            {
                StartCoroutine(DelayMethod(4, () =>
                {
                    Destroy(chutrial.messagewin);
                    chutrial.befchutrialStep++;
                    chutrial.isPlay = false;
                }));
                chutrial.isPlay = true;
            }


            if (chutrial.befchutrialStep != chutrial.chutrialStep)
            {
                return;
            }


            // Step 0 advances itself after 5 seconds. Steps 1 to 8 rely on the transition checks
            // above, and step 9 shows nothing further.
            if (chutrial.chutrialStep == 0)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("ヤマをあなどるとキケンだぞ！\n まずはそうさのしかたをおぼえるんだ！", 20);
                StartCoroutine(DelayMethod(5, () =>
                {
                    Destroy(chutrial.messagewin);
                    chutrial.befchutrialStep++;
                }));
            }
            else if (chutrial.chutrialStep == 1)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("まずは左右をみわたせ！\n 画面を左右にかたむけるか端をタップせよ！", 20);
            }
            else if (chutrial.chutrialStep == 2)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("いいぞ！その調子！\nつぎは画面をタップするかマエにかたむけてすすむんだ！", 20);
            }
            else if (chutrial.chutrialStep == 3)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("思い通りに移動できるようになったかな？", 20);
            }
            else if (chutrial.chutrialStep == 4)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("つぎはウエにちゅうもく！\nここに地図が表示されるぞ！", 20);
            }
            else if (chutrial.chutrialStep == 5)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("タイムアタックのモクテキは地図にえがかれた円を順番に回ることだ！", 20);
            }
            else if (chutrial.chutrialStep == 6)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("ちなみに現在地は赤いマークだぞ！\n難しくなるとたまにしか表示されないぞ", 20);
            }
            else if (chutrial.chutrialStep == 7)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("それじゃ1と描かれた円に向かってみよう\nオレンジと白の物体にふれるんだ！", 20);
            }
            else if (chutrial.chutrialStep == 8)
            {
                chutrial.chutrialStep++;
                chutrial.messagewin = DisplayupperMessage("その調子！これでキホンはおわり！\nゴールへむかえ！！!", 20);
            }
        }
    }

    /// <summary>
    /// Creates a message under BaseCanvas that destroys itself when its button is clicked. The text
    /// component must sit two levels below the prefab root.
    /// </summary>
    private GameObject DisplayButtonMessage(string messagetext, int fontsize = 27)
    {
        GameObject messageObj = Instantiate(Resources.Load("Prefabs/pushDestroymessage"), BaseCanvas.GetComponent<RectTransform>()) as GameObject;
        TMPro.TextMeshProUGUI text = messageObj.GetComponent<RectTransform>().GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
        text.text = messagetext;
        text.fontSize = fontsize;
        messageObj.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate () { Destroy(messageObj); });
        return messageObj;
    }

    /// <summary>
    /// Unlike DisplayButtonMessage, this message never removes itself; the caller keeps the
    /// returned object and destroys it later.
    /// </summary>
    private GameObject DisplayupperMessage(string messagetext, int fontsize = 27)
    {
        GameObject messageObj = Instantiate(Resources.Load("Prefabs/message"), BaseCanvas.GetComponent<RectTransform>()) as GameObject;
        TMPro.TextMeshProUGUI text = messageObj.GetComponent<RectTransform>().GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
        text.text = messagetext;
        text.fontSize = fontsize;
        return messageObj;
    }
    /// <summary>
    /// Arguments are cell coordinates and are scaled to world units first. Returns true when the
    /// point lies within 6 units of the tutorial panel spot for the current course on terrain 0,
    /// where y is matched against the panel's z and x against its x.
    /// </summary>
    public bool EvalTree(float y, float x)
    {
        y *= tzoom;
        x *= tzoom;
        if (pl.courceid == 0 && pl.terrainid == 0 && isRange(5, y, 6) && isRange(2, x, 6))
        {
            return true;
        }
        if (pl.courceid == 1 && pl.terrainid == 0 && isRange(53, y, 6) && isRange(202, x, 6))
        {
            return true;
        }
        if (pl.courceid == 2 && pl.terrainid == 0 && isRange(83, y, 6) && isRange(242, x, 6))
        {
            return true;
        }
        if (pl.courceid == 3 && pl.terrainid == 0 && isRange(207, y, 6) && isRange(32, x, 6))
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// The x argument is compared with the post's x and the y argument with the post's y, each
    /// within ±2.
    /// </summary>
    public bool isOverPostObjPos(float y, float x,int postNo)
    {
        return isRange(sData.pos[postNo].x, x, 2) && isRange(sData.pos[postNo].y, y, 2);
    }
    /// <summary>
    /// Both bounds are exclusive: the value must lie strictly between center - range and center +
    /// range.
    /// </summary>
    private bool isRange(float center, float value, float range)
    {
        // A range of 0 or less never matches.
        if ((center - range < value) && (center + range > value))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Starts a free run: there are no posts, map markers or distance slider, the player is placed
    /// at cell (0,0), and the course id is recorded as 0.
    /// </summary>
    public void startFreeRun(int terrainid)
    {
        isfreerun = true;
        MapWindow.SetActive(true);
        isStart = true;

        pl = new RealTimeData(0, terrainid);
        mgr = new Generator(Target, terrainid, false);

        postObj = new List<GameObject>();
        circleObj = new List<GameObject>();
        lineObj = new List<GameObject>();

        Player.transform.position = new Vector3(0 * tzoom, mgr.GetHeight(0, 0) * 100, 0 * tzoom);


        Cmap = new Displaytexture();
        Cmap.GenerateMap(maptex, terrainid);

        PlayerBackCam.instance.setInitialCam();
        PlayerBackCam.instance.GetComponent<Camera>().rect = new Rect(0, 0, 1, 0.7f);
        distanceSlider.gameObject.SetActive(false);

        startCount();
    }



    /// <summary>
    /// Runs the countdown with delayed callbacks that share the captured counter i. Postfix i--
    /// shows 3, 2 and 1 at seconds 1, 2 and 3. At second 4 "Go!" appears, isRaceStart is set and
    /// the timer starts, but only if isStart is still true. At second 5 the text is destroyed.
    /// </summary>
    private void startCount()
    {
        int i = 3;//3秒

        GameObject countTex = Instantiate(Resources.Load("Prefabs/CountText"), BaseCanvas.GetComponent<RectTransform>()) as GameObject;
        StartCoroutine(DelayMethod(1, () =>
        {
            countTex.GetComponent<TMPro.TextMeshProUGUI>().text = "" + i--;
        }));

        StartCoroutine(DelayMethod(2, () =>
        {
            countTex.GetComponent<TMPro.TextMeshProUGUI>().text = "" + i--;
        }));

        StartCoroutine(DelayMethod(3, () =>
        {
            // If the game was stopped during the countdown, the text is removed at second 3
            // instead of showing 1.
            if (isStart)
            {
                countTex.GetComponent<TMPro.TextMeshProUGUI>().text = "" + i--;
            }
            if (!isStart)
            {
                Destroy(countTex.gameObject);
            }
        }));
        StartCoroutine(DelayMethod(4, () =>
        {
            if (isStart)
            {
                //スタート
                isRaceStart = true;
                pl.playtime.countStart();
                countTex.GetComponent<TMPro.TextMeshProUGUI>().text = "Go!";
                if (!isStart)
                {
                    Destroy(countTex.gameObject);
                }

            }
            else
            {
                isRaceStart = false;
            }
        }));

        StartCoroutine(DelayMethod(5, () =>
        {
            Destroy(countTex.gameObject);
        })); 
    }

    /// <summary>
    /// Waits the given number of seconds and then runs the action. As a coroutine on this
    /// component, it does not run if this component is disabled or destroyed first.
    /// </summary>
    IEnumerator DelayMethod(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }


    /// <summary>
    /// Map pixels are twice the cell coordinates; for example, cell (30,45) becomes map position
    /// (60,90).
    /// </summary>
    private Vector3 GetViewPos(float x, float y)
    {

        return new Vector3(x * 2, y * 2, 0);
    }

    /// <summary>
    /// Clamps the cell into the terrain before sampling its height, so decoys near an edge stay on
    /// the map. For example, with sizex 256, x 300 becomes 254 and x -5 becomes 0. The spawned
    /// object reports touches through GetCollision with the given id.
    /// </summary>
    private void SetStartObj(float x, float y, int id)
    {
        if (x < 0)
        {
            x = 0;
        }
        if (y < 0)
        {
            y = 0;
        }
        if (x >= mgr.data.sizex)
        {
            x = mgr.data.sizex - 2;
        }
        if (y >= mgr.data.sizey)
        {
            y = mgr.data.sizey - 2;
        }


        float height = mgr.GetHeight((int)x, (int)y);

        GameObject ob = GameObject.Instantiate<GameObject>((GameObject)Resources.Load("Prefabs/Obj"), new Vector3(x * tzoom, height * 128f, y * tzoom), Quaternion.identity);

        ob.GetComponent<ObjectInfo>().id = id;
        ob.GetComponent<ObjectInfo>().delegateMethod = GetCollision;
        ob.GetComponent<ObjectInfo>().player = Player;

        postObj.Add(ob);
    }

    /// <summary>
    /// Counts a touch only when its id equals the next expected post, so decoys and out-of-order
    /// posts change nothing. Example: with postnum 5 the posts have ids 1 to 4, and touching post 4
    /// while it is expected makes nextpostNo 5, which skips the checkpoint message and finishes the
    /// game.
    /// </summary>
    private void GetCollision(int id, GameObject obj)
    {
        Debug.Log("collision:" + id);

        if (pl.nextpostNo == id)
        {
            pl.nextpostNo++;
            obj.GetComponent<ObjectInfo>().ThrowObj();
            if (pl.nextpostNo != sData.postnum)
            {
                DisplayMessage("チェックポイント" + id + "に\nとうたつ!");
            }

            // The slider is set to the share of the course length covered up to this post.
            distanceSlider.value = calcDistanceSlider(Master.ist.CourseData[pl.terrainid].CorsePostLis[pl.courceid].postPos, id);
        }
        if (pl.nextpostNo == sData.postnum)
        {
            FinishGame();
        }
    }




    /// <summary>
    /// Per-frame loop, gated by isStart. Input is read only after the countdown. The player's world
    /// position is then turned back into cell coordinates for the map, the icon and the timer.
    /// </summary>
    private void Update()
    {
        if (isStart)
        {
            pl.playtime.timeUpdate();

            

            if (isRaceStart)
            {
                unityPlayerMove.instance.GetPlayerInput();
            }
            if (pl.terrainid == 0 && !isfreerun && isRaceStart)
            {
                SingletonMonoBehaviour<TutrialMgr>.Instance.MgrTutrial(pl.courceid);
            }

            // Movement is bounded by the terrain size in world units.
            unityPlayerMove.instance.Move(mgr.data.sizex * tzoom, mgr.data.sizey * tzoom);

            pl.x = (int)Mathf.Floor(Player.transform.position.x / tzoom);
            pl.y = (int)Mathf.Floor(Player.transform.position.z / tzoom);

            Quaternion Rotateres = unityPlayerMove.instance.GetPlayerQuaterion(); //playerの回転

            // stoptime adds up the seconds the player has been standing still and resets to 0 on
            // any movement.
            if (unityPlayerMove.instance.isPlayerStop())
            {
                pl.stoptime += Time.deltaTime;
            }
            else
            {
                pl.stoptime = 0;
            }

            if (pl.stoptime > 4 && !isPlayerIcondisplay)
            {
                isPlayerIcondisplay = true;
                if (isRaceStart)
                {
                    DisplayMessage("げんざいちを\nかくにんした!");
                }
            }


            // The map follows the player's rotation only when the player moves slowly, the icon is
            // shown, in free run, or on courses 0 to 2.
            if (unityPlayerMove.instance.isPlayerSlowMove() || isPlayerIcondisplay || isfreerun || pl.courceid < 3)
            {
                Cmap.SetRotation(Rotateres);
            }

            if (isfreerun || pl.courceid < 3)
            {
                isPlayerIcondisplay = true;
            }
            playericon.anchoredPosition = DefaultPlayerIconanchoredPosition; //playericonの移動
            if (isPlayerIcondisplay)
            {
                Cmap.SetMapPos(pl.x, pl.y, mgr.data.sizex, mgr.data.sizey);//playericonと地図の位置のセット
                playericon.anchoredPosition = new Vector3(pl.x * 2, pl.y * 2, 0);
                playericon.rotation = new Quaternion(0, 0, 0, -Rotateres.w);
                // Each frame the icon is shown with stoptime at 4 or less, a new 3-second check
                // starts. It hides the icon again unless the player has stood still for more than
                // 3 seconds by then.
                if (pl.stoptime <= 4)
                {
                    StartCoroutine(DelayMethod(3, () =>
                    {
                        if (pl.stoptime <= 3)
                        {
                            isPlayerIcondisplay = false;
                        }
                    }));
                }
            }

            CheckIsUnderCam();
            tx_timer.text = TimetoString(pl.playtime.time);

        }
    }

    /// <summary>
    /// Samples the terrain at a point 3 units behind the player along the camera's backward vector.
    /// When that height (scaled by 128, minus 0.7) is above the player's y, the camera is told it
    /// is under the terrain.
    /// </summary>
    private void CheckIsUnderCam()
    {
        Vector3 Playerpos = unityPlayerMove.instance.GetPlayerPosVector();
        Vector3 vec3cam = Playerpos + PlayerBackCam.instance.GetCamBackwardVector() *  3;
        isunderCam = mgr.GetHeight((int)Mathf.Round(vec3cam.x / tzoom), (int)Mathf.Round(vec3cam.z / tzoom)) * 128 - 0.7f > Playerpos.y;

       
            PlayerBackCam.instance.isUnderTerrain = isunderCam;
       



    }
    /// <summary>
    /// Returns the cumulative path length up to post nowpos divided by the total length. For posts
    /// (0,0), (3,4), (3,10) the total is 11, so nowpos 1 gives 5/11 (about 0.45) and nowpos 2 gives
    /// 1. A nowpos of 0 or beyond the list gives 0, and a zero total length gives NaN.
    /// </summary>
    private float calcDistanceSlider(List<Vector2> postPos,int nowpos)
    {
        float distance = 0;
        float nowdistance = 0;

        for (int i = 1; i < postPos.Count; i++)
        {
            Vector2 v1 = postPos[i - 1];
            Vector2 v2 = postPos[i];
            distance += Vector2.Distance(v1, v2);
            if(nowpos == i)
            {
                nowdistance = distance;
            }
        }

        return nowdistance / distance;
    }



    /// <summary>
    /// Stops the clock and both flags, updates the play statistics, and stores a new best time when
    /// this run is faster or no best has been recorded yet (0). It then opens the result window,
    /// which calls returnMenu when it is destroyed.
    /// </summary>
    public void FinishGame()
    {
        pl.playtime.countStop();
        isStart = false;
        isRaceStart = false;

        // Each terrain has ten course slots; for example, terrain 1, course 3 gives 13.
        int courseNo = pl.courceid + pl.terrainid * 10;

        UserData._PlayTimes++;
        UserData.PlayCourseLog[courseNo]++;
        UserData._RunDistance+=UserData.calcDistance(Master.ist.CourseData[pl.terrainid].CorsePostLis[pl.courceid].postPos);

        if (UserData.StageBestTime[courseNo] > pl.playtime.time || UserData.StageBestTime[courseNo] == 0)
        {
            UserData.StageBestTime[courseNo] = pl.playtime.time;
            UserData.Save();
        }

        Resulttext[0] = TimetoString(UserData.StageBestTime[courseNo]);
        Resulttext[1] = TimetoString(pl.playtime.time);

        ResultWindow.CreateWindow(Resulttext);
        ResultWindow.instance.terrainName = Master.ist.TerrainData.Name[pl.terrainid];
        ResultWindow.instance.courceName = Master.ist.CourseData[pl.terrainid].Coursename[pl.courceid];
        ResultWindow.instance.bestTime = TimetoString(pl.playtime.time);

        ResultWindow.instance.CallbackOnDestroy = returnMenu;

        tx_timer.text = "";
        unityPlayerMove.instance.FinishGame();
        Debug.Log("Goal");
    }

    /// <summary>
    /// Works only after the countdown. Clearing isStart freezes Update while the choice window is
    /// open, and isRaceStart stays set so a resume continues the same race.
    /// </summary>
    public void StopGame()
    {
        if (!isRaceStart)
        {
            return;
        }

        string[] choice_text = new string[] { "つづける", "やめる" };
        SelectWindow.CreateWindow(choice_text, "つづけますか？", StoptoreturnGame);
        isStart = false;
        unityPlayerMove.instance.StopRunningAnim();
        unityPlayerMove.instance.stopInput();
    }
    /// <summary>
    /// true resumes the frozen Update loop; false ends the run without recording a result.
    /// </summary>
    public void StoptoreturnGame(bool retvalue)
    {
        if (retvalue)
        {
            isStart = true;
        }
        else
        {
            StopEndGame();
        }
    }
    public void StopEndGame()
    {
        pl.playtime.countStop();
        isStart = false;
        isRaceStart = false;
        tx_timer.text = "";
        PlayerBackCam.instance.GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        returnMenu();
    }

    /// <summary>
    /// Tears down everything StartGame or startFreeRun created and shows the menu tab again. The
    /// free-run check comes first so chutrial is not read on that path, because startFreeRun never
    /// creates it.
    /// </summary>
    public void returnMenu()
    {
        UserData.Save();

        if (!isfreerun && chutrial.messagewin != null)
        {
            Destroy(chutrial.messagewin);
        }

        Fade.FadeOut(2f);


        unityPlayerMove.instance.returnMenue();
        unityPlayerMove.instance.stopInput();

        foreach (GameObject obj in postObj)
        {
            Destroy(obj);
        }
        foreach (GameObject obj in circleObj)
        {
            Destroy(obj);
        }
        foreach (GameObject obj in lineObj)
        {
            Destroy(obj);
        }
        // The terrain objects made by Generator are cleared before the Generator reference itself
        // is destroyed.
        mgr.DestroyObj();
        Destroy(mgr);


        //チュートリアルメッセージを消す
        SingletonMonoBehaviour<TutrialMgr>.Instance.vanishWindow();

        PlayerBackCam.instance.GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        MapWindow.SetActive(false);
        Tab.SetActive(true);

    }
    /// <summary>
    /// Divides all three position components by tzoom, then checks the x and z cells inclusively,
    /// with x and y as the upper bounds and x2 and y2 as the lower bounds.
    /// </summary>
    private bool PlayerInArea(GameObject pl, int x, int y, int x2, int y2)
    {
        Vector3 plpos = pl.transform.position;

        for (int i = 0; i < 3; i++)
        {
            plpos[i] /= tzoom;
        }


        if ((plpos.x <= x) && (plpos.x >= x2) && (plpos.z <= y) && (plpos.z >= y2))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Formats seconds as minutes, seconds and hundredths, caching the minute and second strings in
    /// TimeToStringData so they are rebuilt only when they change. For example, 125.37 gives
    /// "02:05:37".
    /// </summary>
    private string TimetoString(float time)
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






        return TimeToStringData.mstring + ":" + TimeToStringData.sstring + ":" + ((int)(time * 100) % 100).ToString("00");
    }

    /// <summary>
    /// Shows a short text under BaseCanvas and destroys it after 1 second.
    /// </summary>
    private void DisplayMessage(string messagetext)
    {
        GameObject messageObj = Instantiate(Resources.Load("Prefabs/messageText"), BaseCanvas.GetComponent<RectTransform>()) as GameObject;
        messageObj.GetComponent<TMPro.TextMeshProUGUI>().text = messagetext;
        StartCoroutine(DelayMethod(1, () =>
        {
            Destroy(messageObj);
        }));
    }




    /// <summary>
    /// Adjusts a move speed from terrain data. It halves the speed when the target cell's height
    /// (scaled by 128, minus 0.9) is above the current y. It then multiplies or divides by 1.5
    /// according to the map info codes at the player's current cell. For example, speed 10 uphill
    /// becomes 5, and 7.5 on cells with code 5070.
    /// </summary>
    public float calcMoveSpeed(float speed, Vector3 nextPos, Vector3 nowpos)
    {
        float ret_speed = speed;

        // The current cell comes from the player's transform, not from the nowpos argument.
        int nowx = (int)Mathf.Round(Player.transform.position.x / tzoom);
        int nowz = (int)Mathf.Round(Player.transform.position.z / tzoom);

        int nextx = (int)Mathf.Round(nextPos.x / tzoom);
        int nextz = (int)Mathf.Round(nextPos.z / tzoom);


        if(mgr.GetHeight(nextx, nextz) * 128 - 0.9f > nowpos.y)
        {
            ret_speed /= 2;
        }

        if(mgr.GettextMapInfo(nowx,nowz,1) == 5070)
        {
            ret_speed *= 1.5f;
        }else if(mgr.GettextMapInfo(nowx, nowz, 1) == 4060|| mgr.GettextMapInfo(nowx, nowz, 3) == 4070)
        {
            ret_speed /= 1.5f;
        }



        return ret_speed;
    }

}
