/*
 * Installs Build as the engine's scene loader and registers the prefabs with Resources once per
 * process. After that, each scene name passed to Engine.LoadScene reaches exactly one builder,
 * which creates objects and fills the public fields the game's components read. The helpers Obj,
 * Label, Btn, Box and Block create the objects. The wiring follows fixed conventions: child names
 * such as "text" or "num", tags such as "Player" and "Building", and "Prefab/..." paths that
 * ResourcesLoad.Load later asks for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the engine would load from the game's scene and prefab files, built in code: only the
/// objects and components that the scripts look up or bind, with their fields and buttons wired
/// as a scene wires them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This flag stops a second Init call from registering the prefabs again. The scene loader is
    /// still reassigned on every call.
    /// </summary>
    static bool s_prefabs;

    /// <summary>Registers the prefabs once and answers the game's scene loads.</summary>
    public static void Init()
    {
        Engine.sceneLoader = Build;
        if (!s_prefabs)
        {
            s_prefabs = true;
            Engine.Build(RegisterPrefabs);
        }
    }

    static void Build(string scene)
    {
        switch (scene)
        {
            case "Load":
                BuildLoad();
                break;
            case "MainGame":
                BuildMainGame();
                break;
            case "GridView":
                BuildGridView();
                break;
            default:
                // An unknown scene name logs an error and builds nothing, so the previous objects
                // are all that remain.
                Debug.LogError("no scene named " + scene);
                break;
        }
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true, Vector3 pos = default)
    {
        GameObject go = new GameObject(name);
        // Passing false for worldPositionStays makes pos local to the parent; a null parent puts
        // the object at the root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        // Activity is set last, so an object passed false is fully built and positioned but
        // hidden.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        Button b = Obj(name, parent).AddComponent<Button>();
        // Listeners are added in the order given. For the "reward" button, the menu is therefore
        // hidden before startRewardGame runs.
        foreach (UnityAction call in onClick)
        {
            b.onClick.AddListener(call);
        }
        return b;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger, Vector3 center)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        box.center = center;
        return box;
    }

    /// <summary>A solid block standing on the ground, as a building or a wall.</summary>
    static GameObject Block(string tag, Transform parent, float x, float z, float w, float d)
    {
        // Name and tag are the same string. The centre sits at height 2 with a y scale of 4, so a
        // body of unit size would span heights 0 to 4.
        GameObject go = Obj(tag, parent, true, new Vector3(x, 2, z));
        go.tag = tag;
        go.transform.localScale = new Vector3(w, 4, d);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>
    /// Each prefab is built as an ordinary object and then registered under the "Prefab/..." path
    /// that ResourcesLoad.Load is later given.
    /// </summary>
    static void RegisterPrefabs()
    {
        // A runner: the player or a rival.
        GameObject player = Obj("playerobj_iron");
        player.tag = "Player";
        PlayerView pv = player.AddComponent<PlayerView>();
        player.AddComponent<Rigidbody>();
        // The solid body is 1 by 2 by 1 with its centre raised by 1, which puts its bottom at the
        // object's origin.
        Box(player, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
        GameObject model = Obj("model", player.transform);
        model.AddComponent<SkinnedMeshRenderer>();
        pv.m_viewObj = model.transform;
        pv.m_Model = model;
        pv.m_Animation = model.AddComponent<Animation>();
        GameObject leida = Obj("leida", player.transform);
        PlayerViewJiance radar = leida.AddComponent<PlayerViewJiance>();
        radar.m_mainObj = player.transform;
        radar.m_player = pv;
        // At 1.6 wide, the radar trigger is larger than the body's 1, so it overlaps another
        // runner before the solid bodies touch.
        Box(leida, new Vector3(1.6f, 2, 1.6f), true, new Vector3(0, 1, 0));
        pv.m_leida = leida.transform;
        GameObject vision = Obj("vision", player.transform);
        vision.AddComponent<PlayerViewVision>();
        Box(vision, new Vector3(24, 2, 40), true, new Vector3(0, 1, 0));
        // The crown starts hidden.
        pv.m_Crown = Obj("crown", player.transform, false);
        pv.m_showTxt = Obj("showTxt", player.transform).transform;
        pv.m_numtext = Obj("num", pv.m_showTxt).AddComponent<TextMesh>();
        // The count text starts at "1".
        pv.m_numtext.text = "1";
        pv.m_numBg1 = Obj("bg1", pv.m_showTxt).AddComponent<SpriteRenderer>();
        pv.m_numBg2 = Obj("bg2", pv.m_showTxt).AddComponent<SpriteRenderer>();
        Resources.Register("Prefab/playerobj_iron", player);

        // A bystander, shown only inside a player's view; its radar wakes when recruited.
        GameObject computer = Obj("computerobj_iron");
        computer.tag = "Computer";
        ComputerView cv = computer.AddComponent<ComputerView>();
        cv.m_body = computer.AddComponent<Rigidbody>();
        Box(computer, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
        // The computer's shadow, figure and radar all start inactive; State counts only computers
        // whose figure has been switched on.
        Obj("shadow", computer.transform, false);
        GameObject figure = Obj("Spiderman_01", computer.transform, false);
        figure.AddComponent<SkinnedMeshRenderer>();
        cv.m_viewObj = figure.transform;
        cv.m_Animation = figure.AddComponent<Animation>();
        GameObject jiance = Obj("jiance", computer.transform, false);
        jiance.AddComponent<PlayerViewJiance>();
        Box(jiance, new Vector3(1.6f, 2, 1.6f), true, new Vector3(0, 1, 0));
        cv.m_jiance = jiance.transform;
        cv.m_effect = Obj("effect", computer.transform, false).transform;
        Resources.Register("Prefab/computerobj_iron", computer);

        GameObject item = Obj("skin_item");
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        Label("num", Obj("bg", item.transform).transform);
        Obj("skin", item.transform).AddComponent<Image>();
        // The select and lock marks start hidden.
        Obj("select", item.transform, false).AddComponent<Image>();
        Obj("lock", item.transform, false).AddComponent<Image>();
        Resources.Register("Prefab/skin_item", item);

        GameObject free = Obj("flog0");
        // The two grid-cell prefabs differ only in their text, "." and "#", which is what State
        // prints for each cell.
        free.AddComponent<TextMesh>().text = ".";
        Resources.Register("Prefab/flog0", free);
        GameObject blocked = Obj("flog1");
        blocked.AddComponent<TextMesh>().text = "#";
        Resources.Register("Prefab/flog1", blocked);

        // The shop starts below the screen and slides in.
        GameObject shop = Obj("SkinView", null, true, new Vector3(0, -800, 0));
        SkinView sv = shop.AddComponent<SkinView>();
        sv.m_CoinNum = Label("coin", shop.transform);
        sv.m_Layout = Obj("layout", shop.transform).transform;
        // The buy button's GameObject is kept as m_BuyBtn. The close button is only wired to
        // ClcikClose and is not stored.
        sv.m_BuyBtn = Btn("buy", shop.transform, sv.ClickBuy).gameObject;
        Btn("close", shop.transform, sv.ClcikClose);
        Resources.Register("Prefab/SkinView", shop);

        GameObject tips = Obj("TipsView");
        // PopDialogControl finds this child by the name "text" to set the tip, so it must keep
        // that name.
        Label("text", tips.transform);
        Resources.Register("Prefab/TipsView", tips);
    }

    static void BuildLoad()
    {
        // The Load scene holds only a canvas and a LoadView with its logo image and slider; State
        // prints the slider's value.
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject view = Obj("LoadView", canvas.transform);
        LoadView load = view.AddComponent<LoadView>();
        load.m_logo = Obj("logo", view.transform).AddComponent<Image>();
        load.mSlider = Obj("slider", view.transform).AddComponent<Slider>();
    }

    static void BuildMainGame()
    {
        GameObject rig = Obj("CameraRig");
        // The camera sits at local (0, 0, -2) under the rig. CameraFlow moves the rig, its parent,
        // while MainMenu.ClickShop tweens this camera's local position to (0, -10, 2).
        GameObject cam = Obj("Main Camera", rig.transform, true, new Vector3(0, 0, -2));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraFlow flow = cam.AddComponent<CameraFlow>();
        cam.AddComponent<CameraView>();
        // Reaches from the camera down to the ground around the player.
        Box(cam, new Vector3(1, 20, 4), true, new Vector3(0, -10, 2));

        // A walled map with a few buildings, the player's start and the rivals' starts.
        GameObject city = Obj("city");
        CityView cityView = Obj("CityView", city.transform).AddComponent<CityView>();
        Transform cityT = cityView.transform;
        // Four 10 by 10 buildings stand at x and z of plus or minus 18, and one 8 by 4 building
        // stands at (0, 14).
        Block("Building", cityT, -18, -18, 10, 10);
        Block("Building", cityT, 18, -18, 10, 10);
        Block("Building", cityT, -18, 18, 10, 10);
        Block("Building", cityT, 18, 18, 10, 10);
        Block("Building", cityT, 0, 14, 8, 4);
        // The walls sit at plus or minus 51 and are 2 thick, so their inner faces lie at plus or
        // minus 50. That matches AppConst's city, which starts at -50 with a size of 100.
        Block("Wall", cityT, 0, 51, 104, 2);
        Block("Wall", cityT, 0, -51, 104, 2);
        Block("Wall", cityT, 51, 0, 2, 104);
        Block("Wall", cityT, -51, 0, 2, 104);
        cityView.m_userInitPos = Obj("userInitPos", cityT).transform;
        cityView.m_cupmInitPos = new Transform[8];
        // These are (x, z) pairs scaled by 36: i = 0 gives (-36, 0, -36) and i = 3 gives (-36, 0,
        // 0). The eight pairs cover every neighbour of the centre, while userInitPos stays at the
        // origin.
        int[] starts = { -1, -1, 0, -1, 1, -1, -1, 0, 1, 0, -1, 1, 0, 1, 1, 1 };
        for (int i = 0; i < 8; i++)
        {
            cityView.m_cupmInitPos[i] = Obj("compInitPos" + i, cityT, true, new Vector3(starts[2 * i] * 36, 0, starts[2 * i + 1] * 36)).transform;
        }
        GameObject playerBg = Obj("playerBg");
        GameObject compBg = Obj("compBg");

        GameObject canvasGo = Obj("Canvas");
        Transform canvas = canvasGo.transform;
        // MainGame sits under the canvas object, and the Canvas component on that parent is given
        // to it as m_Canvas.
        MainGame game = Obj("MainGame", canvas).AddComponent<MainGame>();
        game.m_Canvas = canvasGo.AddComponent<Canvas>();
        game.m_playerBg = playerBg.transform;
        game.m_compBg = compBg.transform;
        game.m_cityBg = city.transform;
        game.m_cameraflow = flow;
        game.m_CityView = cityView;
        // These two corners are 1080 apart in x and 1920 apart in y, centred on the canvas.
        game.m_sizeSPos = Obj("sizeS", canvas, true, new Vector3(-540, -960)).transform;
        game.m_sizeEPos = Obj("sizeE", canvas, true, new Vector3(540, 960)).transform;
        game.m_timeTxt = Label("time", canvas);
        game.m_killNumTxt = Label("kills", canvas);
        // Each of the three top entries gets children named "name", "num" and "logo".
        game.m_topNameBg1 = Obj("top1", canvas).transform;
        game.m_topName1 = Label("name", game.m_topNameBg1);
        game.m_topNum1 = Label("num", game.m_topNameBg1);
        game.m_topLogo1 = Obj("logo", game.m_topNameBg1).AddComponent<Image>();
        game.m_topNameBg2 = Obj("top2", canvas).transform;
        game.m_topName2 = Label("name", game.m_topNameBg2);
        game.m_topNum2 = Label("num", game.m_topNameBg2);
        game.m_topLogo2 = Obj("logo", game.m_topNameBg2).AddComponent<Image>();
        game.m_topNameBg3 = Obj("top3", canvas).transform;
        game.m_topName3 = Label("name", game.m_topNameBg3);
        game.m_topNum3 = Label("num", game.m_topNameBg3);
        game.m_topLogo3 = Obj("logo", game.m_topNameBg3).AddComponent<Image>();
        // The kill tip and last-time views start hidden; the kill tip's "label" text is fixed
        // here.
        game.m_KillTipBg = Obj("killTip", canvas, false).transform;
        game.m_KillNameTxt = Label("name", game.m_KillTipBg);
        Label("label", game.m_KillTipBg, "击倒");
        game.m_lastViewBg = Obj("lastTime", canvas, false).transform;
        game.m_lastTimeTxt = Label("time", game.m_lastViewBg);
        game.m_comPlayerLogoView = new List<ComPlayerLogoView>();
        // Eight hidden markers are made, as many as the rival starts. State prints each marker's
        // position and its arrow's z rotation.
        for (int i = 0; i < 8; i++)
        {
            GameObject logo = Obj("marker" + (i + 1), canvas, false);
            ComPlayerLogoView view = logo.AddComponent<ComPlayerLogoView>();
            view.m_bg = logo.AddComponent<Image>();
            view.m_rota = Obj("arrow", logo.transform).transform;
            view.m_jt = view.m_rota.gameObject.AddComponent<Image>();
            view.m_num = Label("num", logo.transform);
            game.m_comPlayerLogoView.Add(view);
        }

        // The fail view starts hidden, with its rank and name labels under mainBg.
        GameObject failGo = Obj("FailView", canvas, false);
        FailView fail = failGo.AddComponent<FailView>();
        fail.m_tips = Label("tips", failGo.transform, "被击倒了").transform;
        fail.m_mainBg = Obj("mainBg", failGo.transform).transform;
        fail.m_showInd = Label("rank", fail.m_mainBg);
        fail.m_KillName = Label("name", fail.m_mainBg);
        game.m_fialView = fail;
        GameObject winGo = Obj("WinView", canvas, false);
        // The win view is stored as m_resultView and holds only a fixed title.
        game.m_resultView = winGo.AddComponent<WinView>();
        Label("title", winGo.transform, "胜利");
        GameObject loadingGo = Obj("LoadingView", canvas, false);
        // The loading view is handed to the menu, not to MainGame.
        LoadingView loading = loadingGo.AddComponent<LoadingView>();
        Label("title", loadingGo.transform, "Loading");
        GameObject marketGo = Obj("MarketView", canvas, false);
        MarketView market = marketGo.AddComponent<MarketView>();
        // The market and comment views each get a button named "go". Both start hidden, so "click
        // go" reaches whichever one is shown, or "click go 2" when both are.
        Btn("go", marketGo.transform, market.go);
        GameObject commentGo = Obj("MarketCommentView", canvas, false);
        MarketCommentView comment = commentGo.AddComponent<MarketCommentView>();
        Btn("go", commentGo.transform, comment.go);

        // The menu is the only view under the canvas that starts active.
        GameObject menuGo = Obj("MainMenu", canvas);
        MainMenu menu = menuGo.AddComponent<MainMenu>();
        menu.m_gameView = game;
        menu.m_loadView = loading;
        menu.m_nameTxt = Label("name", menuGo.transform);
        menu.m_titleTxt = Label("title", menuGo.transform, "CROWD RUN");
        Btn("start", menuGo.transform, menu.ClickStart);
        Btn("shop", menuGo.transform, menu.ClickShop);
        Btn("reward", menuGo.transform, () => menuGo.SetActive(false), game.startRewardGame);
        Btn("market", menuGo.transform, market.show);
        Btn("comment", menuGo.transform, comment.show);
    }

    /// <summary>A 20 by 12 map with two buildings, for the grid view.</summary>
    static void BuildGridView()
    {
        // A 20 by 2 by 12 solid box centred at the origin bounds the map. The buildings cover x
        // from -5 to -1 and z from -2 to 2, and x from 4 to 6 and z from 1 to 3. ReDataCityView is
        // added last, after the box and blocks exist.
        GameObject map = Obj("ReDataCityView");
        Box(map, new Vector3(20, 2, 12), false, Vector3.zero);
        Block("Building", map.transform, -3, 0, 4, 4);
        Block("Building", map.transform, 5, 2, 2, 2);
        map.AddComponent<ReDataCityView>();
    }
}
