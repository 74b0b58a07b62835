/*
 * Builds in code the whole object tree the game scripts expect. Prefab templates are registered
 * with Resources first. Then the scene objects and the canvas tree are made, the scripts' fields
 * are pointed at the new objects, and button, slider and field events are wired as persistent
 * listeners that name a target and a method. Engine.Reset runs first and Engine.Loaded last, so no
 * Awake runs while references are still being filled in. Windows start hidden and are shown by the
 * wired button calls.
 */
using System;
using System.Reflection;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what the engine's scene and prefab files would: builds the objects, their components and
/// the fields and button calls wired between them.
/// </summary>
public static class Scene
{
    static GameObject UI(string name, Transform parent, params Type[] types)
    {
        // RectTransform always comes first, ahead of the requested components, so every object
        // made here is a UI element whose transform the map dump can cast.
        Type[] all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        GameObject g = new GameObject(name, all);
        g.transform.parent = parent;
        return g;
    }

    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    // Each call is (target, method, arguments...).
    static GameObject Press(string name, Transform parent, params object[][] calls)
    {
        GameObject g = UI(name, parent, typeof(Button));
        foreach (object[] call in calls)
        {
            // Elements from index 2 on are the stored arguments, for example [true] for Call(sw,
            // "PushButton", true). When the listener fires, CallPersistent tries these first and
            // then the event's own arguments.
            g.GetComponent<Button>().onClick.AddPersistentListener((UnityEngine.Object)call[0], (string)call[1], call[2..]);
        }
        return g;
    }

    static object[] Call(UnityEngine.Object target, string method, params object[] args)
    {
        // The layout [target, method, args...] is what Press unpacks, and a call with no arguments
        // gives an array of two.
        object[] call = new object[args.Length + 2];
        call[0] = target;
        call[1] = method;
        args.CopyTo(call, 2);
        return call;
    }

    static void Prefab(string path, GameObject template) { Resources.Register(path, template); }

    static void Prefabs()
    {
        // Templates are made with no parent. The circle gets a child Text label, so a clone's
        // first child carries the Text that the map dump prints after a marker.
        Prefab("Prefabs/cursor", UI("cursor", null));
        Prefab("Prefabs/triangle", UI("triangle", null));
        Prefab("Prefabs/line", UI("line", null));
        GameObject circle = UI("circle", null, typeof(Image));
        Label("Text", circle.transform);
        Prefab("Prefabs/circle", circle);

        // With this trigger sphere of 1.5 and the player's default radius of 0.5, OnTriggerEnter
        // fires once their centres are closer than 2.0.
        GameObject post = new GameObject("Obj", typeof(ObjectInfo), typeof(Rigidbody), typeof(SphereCollider));
        post.GetComponent<SphereCollider>().isTrigger = true;
        post.GetComponent<SphereCollider>().radius = 1.5f;
        Prefab("Prefabs/Obj", post);
        GameObject panel = new GameObject("Panel");
        new GameObject("Board", typeof(MeshRenderer)).transform.parent = panel.transform;
        Prefab("Prefabs/Panel", panel);
        Prefab("Prefabs/CountText", UI("CountText", null, typeof(TextMeshProUGUI)));
        Prefab("Prefabs/messageText", UI("messageText", null, typeof(TextMeshProUGUI)));

        GameObject result = UI("Result", null, typeof(ResultWindow));
        ResultWindow rw = result.GetComponent<ResultWindow>();
        // The order is fixed: param[0] is the best label and param[1] the time label.
        rw.param = new[] { Label("best", result.transform), Label("time", result.transform) };
        Press("close", result.transform, Call(rw, "Destroy"));
        Press("tweet", result.transform, Call(rw, "onTweetclick"));
        Prefab("Prefabs/Result", result);

        GameObject select = UI("SelectWindow", null, typeof(SelectWindow));
        SelectWindow sw = select.GetComponent<SelectWindow>();
        sw.title = Label("title", select.transform);
        GameObject yes = Press("yes", select.transform, Call(sw, "PushButton", true));
        GameObject no = Press("no", select.transform, Call(sw, "PushButton", false));
        // The Text components go on the yes and no button objects themselves: param[0] is yes and
        // param[1] is no.
        sw.param = new[] { yes.AddComponent<Text>(), no.AddComponent<Text>() };
        Prefab("Prefabs/SelectWindow", select);

        foreach (string art in new[] { "Prefabs/TerrainObj/stone01", "Prefabs/TerrainObj/tree0", "Prefabs/TerrainObj/bbash",
            "Textures/TerrainMaterial/prefab_unity_grass_grass_bush_simple_01", "Textures/TerrainMaterial/prefab_unity_grass_clover_01",
            "Textures/TerrainMaterial/prefab_unity_grass_grass_bush_simple_04", "Textures/TerrainMaterial/prefab_unity_grass_fern_01_0",
            "Textures/TerrainMaterial/prefab_unity_grass_forest_heather_simple_01", "Textures/TerrainMaterial/prefab_unity_grass_nettle_01_1" })
        {
            // Each path registers an empty object named after its last part, for example "stone01"
            // or "tree0".
            Prefab(art, new GameObject(art.Substring(art.LastIndexOf('/') + 1)));
        }
    }

    // A list page of a race or free-run window: the page, its template and the window's back button.
    static GameObject Page(string name, Transform window, string template)
    {
        GameObject page = Hidden(UI(name, window));
        // The template item is the page's first child, which Build reads back with GetChild(0);
        // like the page, it starts hidden.
        GameObject item = Hidden(UI(template, page.transform, typeof(Button), typeof(ButtonMgr), typeof(Image)));
        Label("name", item.transform);
        return page;
    }

    static Backbutton Pages(GameObject window, GameObject top)
    {
        // The window must already carry a Backbutton, as both the race and free-run windows do;
        // otherwise GetComponent gives nothing to fill.
        Backbutton back = window.GetComponent<Backbutton>();
        back.self = window;
        back.top = top;
        // The name "overlay" is what Program.Tap looks for: while this object is active, every
        // button in the window is blocked.
        back.overlay = Hidden(UI("overlay", window.transform, typeof(Image)));
        Press("back", window.transform, Call(back, "backPage"));
        return back;
    }

    /// <summary>Starts the program afresh on the data folder: the prefabs, the scene, then Awake.</summary>
    public static void Build(string dataPath)
    {
        // Reset clears the previous run and sets the loading flag that holds back Awake until
        // Engine.Loaded.
        Engine.Reset(dataPath);
        Application.version = typeof(GameMgr).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        // Templates are registered before any scene script can wake, so Awake and Start can load
        // them.
        Prefabs();

        GameObject app = new GameObject("AppMgr", typeof(AppMgr), typeof(Admob), typeof(Input_Acceration), typeof(ManageQuality));
        GameObject gameMgr = new GameObject("GameMgr", typeof(GameMgr));
        GameMgr game = gameMgr.GetComponent<GameMgr>();
        GameObject terrain = new GameObject("Terrain", typeof(Terrain), typeof(TerrainCollider));
        GameObject player = new GameObject("Player", typeof(Animator), typeof(Rigidbody), typeof(SphereCollider), typeof(unityPlayerMove));
        player.transform.position = new Vector3(5, 0, 5);
        // A 45° turn about y gives a forward of about (0.71, 0, 0.71), which the dump shows as
        // heading 45.
        player.transform.rotation = Quaternion.Euler(0, 45, 0);
        GameObject cam = new GameObject("Camera", typeof(Camera), typeof(PlayerBackCam));
        cam.GetComponent<PlayerBackCam>().player = player;
        cam.GetComponent<PlayerBackCam>().TargetCam = cam.GetComponent<Camera>();

        Transform canvas = UI("BaseCanvas", null).transform;
        GameObject tab = UI("Tab", canvas);
        GameObject top = UI("Top", tab.transform);

        GameObject race = Hidden(UI("RaceWindow", tab.transform, typeof(raceUI), typeof(Backbutton)));
        raceUI ru = race.GetComponent<raceUI>();
        ru.Tab = tab;
        ru.subtitle = Label("subtitle", race.transform);
        ru.terrainParent = Page("TerrainPage", race.transform, "terrain");
        // The race window's terrain and course templates, and later the free-run window's terrain
        // template, are read back from their pages instead of being kept from Page.
        ru.terraincEl = ru.terrainParent.transform.GetChild(0).gameObject;
        ru.CourceParent = Page("CoursePage", race.transform, "course");
        ru.courceEl = ru.CourceParent.transform.GetChild(0).gameObject;
        // Under "name", the course template gets distance, best and rank, in that order.
        Label("distance", ru.courceEl.transform);
        Label("best", ru.courceEl.transform);
        UI("rank", ru.courceEl.transform, typeof(TextMeshProUGUI));
        ru.back = Pages(race, top);

        GameObject free = Hidden(UI("FreerunWindow", tab.transform, typeof(freerunUI), typeof(Backbutton)));
        freerunUI fu = free.GetComponent<freerunUI>();
        fu.Tab = tab;
        fu.subtitle = Label("subtitle", free.transform);
        fu.terrainParent = Page("TerrainPage", free.transform, "terrain");
        fu.terraincEl = fu.terrainParent.transform.GetChild(0).gameObject;
        fu.back = Pages(free, top);

        // Calibration is not hidden, so it is active, and it wakes at load along with the
        // tutorial.
        GameObject calibration = UI("Calibration", canvas, typeof(SetJairo));
        SetJairo jairo = calibration.GetComponent<SetJairo>();
        jairo.smpImage = UI("phone", calibration.transform, typeof(Image)).GetComponent<Image>();
        Press("set", calibration.transform, Call(jairo, "Setinclination"));
        Press("done", calibration.transform, Call(jairo, "destroyPrefab"));

        Admob admob = app.GetComponent<Admob>();
        GameObject option = Hidden(UI("OptionWindow", tab.transform, typeof(OptionMgr)));
        OptionMgr om = option.GetComponent<OptionMgr>();
        om.xslider = UI("x-sensitivity", option.transform, typeof(Slider)).GetComponent<Slider>();
        om.yslider = UI("y-sensitivity", option.transform, typeof(Slider)).GetComponent<Slider>();
        // Both sensitivity sliders report to the same method.
        om.xslider.onValueChanged.AddPersistentListener(om, "sliderValueChange");
        om.yslider.onValueChanged.AddPersistentListener(om, "sliderValueChange");
        om.username_field = UI("name", option.transform, typeof(InputField)).GetComponent<InputField>();
        // Program's "type" command sets this field's text and then raises this event.
        om.username_field.onEndEdit.AddPersistentListener(om, "inputfieldStringChange");
        om.VersionText = Label("version", option.transform);
        ManageQuality quality = app.GetComponent<ManageQuality>();
        quality.UserTerrain = terrain.GetComponent<Terrain>();
        // Label returns the Text that is created under the quality button, and the quality script
        // keeps it to show its setting.
        quality.text = Label("Text", Press("quality", option.transform, Call(quality, "ShadowOnOff")).transform);
        Press("calibrate", option.transform, Call(jairo, "SetInstance"));
        Press("banner-hide", option.transform, Call(admob, "BannerHide"));
        Press("banner-show", option.transform, Call(admob, "BannerShow"));
        // The listeners run in the order they were added: hide the option window, then show Top.
        Press("close", option.transform, Call(option, "SetActive", false), Call(top, "SetActive", true));

        GameObject record = Hidden(UI("RecordWindow", tab.transform, typeof(RecordMgr)));
        RecordMgr rm = record.GetComponent<RecordMgr>();
        rm.t_name = Label("user", record.transform);
        rm.t_playcount = Label("plays", record.transform);
        rm.t_runningdistance = Label("run-distance", record.transform);
        rm.t_runningTotaldistance = Label("total-distance", record.transform);
        rm.t_ClearCourceNum = Label("cleared", record.transform);
        Press("close", record.transform, Call(record, "SetActive", false), Call(top, "SetActive", true));

        // Each Top button first hides Top and then opens its own window.
        Press("race", top.transform, Call(top, "SetActive", false), Call(ru, "isActiveObj", true));
        Press("freerun", top.transform, Call(top, "SetActive", false), Call(fu, "isActiveObj", true));
        Press("option", top.transform, Call(top, "SetActive", false), Call(option, "SetActive", true));
        // OnActivate is called after the record window has been made active.
        Press("record", top.transform, Call(top, "SetActive", false), Call(record, "SetActive", true), Call(rm, "OnActivate"));
        GameObject shot = Press("screenshot", top.transform);
        // Press added no call here; the tweet component is added to the button itself and then
        // wired.
        shot.GetComponent<Button>().onClick.AddPersistentListener(shot.AddComponent<SocialConnector.Tweet>(), "onclick");
        Press("ad", top.transform, Call(admob, "ShowRewardedAd"));

        // The map window starts hidden, and Program only prints map rotation, icon and markers
        // while it is active.
        GameObject map = Hidden(UI("MapWindow", canvas));
        game.maptex = UI("map", map.transform, typeof(RawImage)).GetComponent<RawImage>();
        game.tx_timer = Label("timer", map.transform);
        game.distanceSlider = UI("distance", map.transform, typeof(Slider)).GetComponent<Slider>();
        Press("pause", map.transform, Call(game, "StopGame"));
        Press("camera", map.transform, Call(cam.GetComponent<PlayerBackCam>(), "onclick"));
        Press("left", map.transform, Call(player.GetComponent<unityPlayerMove>(), "leftTurn"));
        Press("right", map.transform, Call(player.GetComponent<unityPlayerMove>(), "rightTurn"));

        GameObject tutorial = UI("Tutorial", canvas, typeof(TutrialMgr));
        TutrialMgr tm = tutorial.GetComponent<TutrialMgr>();
        // The tutorial's phone, text panel and area start hidden; the explanation text is a child
        // of the text panel, so it shows together with it.
        tm.SmartPhoneImage = Hidden(UI("phone", tutorial.transform, typeof(Image))).GetComponent<Image>();
        tm.ExplainTextBackImage = Hidden(UI("textPanel", tutorial.transform, typeof(Image))).GetComponent<Image>();
        tm.ExplainText = UI("explain", tm.ExplainTextBackImage.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // AreaImage holds the RectTransform of the area object rather than its Image.
        tm.AreaImage = Hidden(UI("area", tutorial.transform, typeof(Image))).GetComponent<RectTransform>();
        tm.JairoWindow = calibration;
        tm.nextButton = Hidden(Press("next", tutorial.transform, Call(tm, "pushStep")));

        GameObject fade = UI("Fade", canvas, typeof(Image), typeof(Fade));
        // The fade image starts fully transparent and disabled.
        fade.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        fade.GetComponent<Image>().enabled = false;
        GameObject loading = Hidden(UI("LoadingWindow", canvas));
        Label("loading", loading.transform, "Loading...").gameObject.AddComponent<text_loadingAnime>();

        app.GetComponent<AppMgr>().Fade = fade;
        game.BaseCanvas = canvas.gameObject;
        game.MapWindow = map;
        game.Tab = tab;
        game.Target = terrain.GetComponent<Terrain>();
        game.Player = player;
        game.Fade = fade.GetComponent<Fade>();
        game.LoadingWindow = loading;

        // From here on, Awake runs on every active object; objects that are still hidden are
        // skipped.
        Engine.Loaded();
    }
}
