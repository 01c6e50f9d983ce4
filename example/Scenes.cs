// The host's part of the example: what the Unity editor saved and the player loads. It builds scene 0
// (menu) and scene 1 (game) with just the objects the scripts look up or bind, and registers the
// prefabs the scripts load, each with just the children and components they look up. Art is blank.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every helper here builds objects under whatever parent it is given. The menu, game and prefab
/// builders only ever use the helpers, so all UI objects get their Image, Text or Button in the
/// same way.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The object is parented with worldPositionStays false, so it keeps its local transform. Its
    /// active state is set only after it has a parent, so an object made inactive is already in its
    /// final place in the hierarchy.
    /// </summary>
    public static GameObject Go(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds an Image to a new object. That makes the object show on the host's screen listing as
    /// "[sprite alpha]".
    /// </summary>
    public static Image Img(string name, Transform parent, bool active = true)
    {
        return Go(name, parent, active).AddComponent<Image>();
    }

    /// <summary>
    /// The text is set after AddComponent, so an empty string is the default label. Txt("Loading",
    /// ..., "Loading") shows "Loading" until a script changes it.
    /// </summary>
    public static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Go(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A button whose onClick calls target's public method, as set in the inspector.
    public static Button Btn(string name, Transform parent, UnityEngine.Object target = null, string method = null, params object[] args)
    {
        // Every button is an Image object with a Button added. A persistent listener is added only
        // when a target is given. Buttons such as Play or Buy get no listener here, so any click
        // handling for them must be attached by the scripts that look them up.
        Button b = Img(name, parent).gameObject.AddComponent<Button>();
        if (target != null)
            b.onClick.AddPersistentListener(target, method, args);
        return b;
    }

    public static Sprite Art(string name)
    {
        // Each sprite covers a whole 64 by 64 texture with its pivot at the centre. Only the
        // texture is named, and the pixels are never set.
        return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
    }

    public static GameObject Prefab(string path, Action<GameObject> build)
    {
        // The object is assigned inside the callback. Registering it afterwards relies on
        // Engine.Build having run the callback before it returns.
        GameObject go = null;
        Engine.Build(() =>
        {
            // The object is named after the last path segment. "Tools/ToolPic" gives "ToolPic".
            // "Em" has no slash, so LastIndexOf returns -1, the substring starts at 0, and the
            // name is "Em".
            go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            build(go);
        });
        Resources.Register(path, go);
        return go;
    }

    static Transform Canvas()
    {
        // Makes a root "Canvas" object with an Image child "Panel" and returns the panel. Every
        // scene object built on it is therefore found as Canvas/Panel/..., which matches the paths
        // the host and the tests click.
        return Img("Panel", Go("Canvas", null).transform).transform;
    }

    /// <summary>
    /// Registers scene builders by build index, then registers every prefab once. Main calls this
    /// before LoadScene(0), so the prefabs exist before any scene script loads one.
    /// </summary>
    public static void Setup()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Game;
        Prefabs();
    }

    static void Menu()
    {
        // Root objects come first. Each clip gets a name so that sound output can show which clip
        // played.
        Go("EventSystem", null);
        Go("SaveBuy", null).AddComponent<SaveBuy>();
        GameObject sounds = Go("SoundsManager", null);
        SoundsManager sm = sounds.AddComponent<SoundsManager>();
        sm.audiosource = sounds.AddComponent<AudioSource>();
        sm.audiosource.clip = new AudioClip { name = "BGM" };
        sm.Pick = new AudioClip { name = "Pick" };
        sm.LoadPanel = new AudioClip { name = "LoadPanel" };
        sm.Put = new AudioClip { name = "Put" };
        sm.KeySound = new AudioClip { name = "Key" };
        sm.InvokeTool = new AudioClip { name = "InvokeTool" };
        sm.OpenTool = new AudioClip { name = "OpenTool" };
        sm.Back = new AudioClip { name = "Back" };
        sm.OpenDoor = new AudioClip { name = "OpenDoor" };
        sm.Congratulations = new AudioClip { name = "Congratulations" };
        sm.Bubble = new AudioClip { name = "Bubble" };
        Go("PurchaseManager", null).AddComponent<PurchaseManager>();
        GameObject pj = Go("PJSwitch", null);
        PJSwitch sw = pj.AddComponent<PJSwitch>();
        // The switch id is a fixed "101". The two addresses are copied from UIDO's static fields
        // rather than set here.
        sw.switchID = "101";
        sw.pjAddress = UIDO.pjAddress;
        sw.moreGameAddress = UIDO.moreGameAddress;
        sw.getMoreGameInFo = pj.AddComponent<GetMoreGameInfo>();
        Go("ReadXml", null).AddComponent<ReadXml>();

        Transform panel = Canvas();
        // Menu sits on the Canvas root, the parent of the panel, while UIDO sits on the Panel
        // itself. The button targets below depend on which of the two owns each method.
        Menu menu = panel.parent.gameObject.AddComponent<Menu>();
        UIDO ui = panel.gameObject.AddComponent<UIDO>();
        menu.SM = Go("SM", panel).transform;
        menu.blackBG = Img("BlackBG", panel, false).gameObject;
        menu.LC = Go("LC", panel, false).transform;
        menu.Close = Btn("Close", panel).transform;
        // Btn has no active parameter, so the Close button is created active and then switched
        // off.
        menu.Close.gameObject.SetActive(false);
        Btn("Play", menu.SM);
        // Levels runs four persistent listeners in order: show LC, hide SM, show Close, show
        // BlackBG. Together they swap the main menu for the level chooser.
        Button levels = Btn("Levels", menu.SM, menu.LC.gameObject, "SetActive", true);
        levels.onClick.AddPersistentListener(menu.SM.gameObject, "SetActive", false);
        levels.onClick.AddPersistentListener(menu.Close.gameObject, "SetActive", true);
        levels.onClick.AddPersistentListener(menu.blackBG, "SetActive", true);
        Btn("ADS", menu.SM);
        menu.L1 = Btn("L1", menu.LC).transform;
        menu.L2 = Btn("L2", menu.LC).transform;
        menu.L3 = Btn("L3", menu.LC).transform;
        // The Buy buttons under L2 and L3 start hidden, and L1 has none.
        Btn("Buy", menu.L2).gameObject.SetActive(false);
        Btn("Buy", menu.L3).gameObject.SetActive(false);
        menu.unLockText = Img("UnLockText", panel, false).gameObject;
        Txt("Text", menu.unLockText.transform, "Unlock this level?");
        Btn("Close", menu.unLockText.transform);
        Btn("Buy", menu.unLockText.transform);

        Transform things = Go("SomeThings", panel).transform;
        Btn("ADS", things);
        Btn("ReBuy", things);
        Btn("Rate", things, ui, "PJ");
        Btn("Share", things, ui, "ShowSharePanel");
        Btn("ClearData", things, ui, "ShowClearDataPanel");
        Btn("About", things, ui, "ShowAboutMe");
        Btn("MoreGames", things, menu, "ShowMoreNewGames");
        Btn("More", things, ui, "MoreGame");
        Btn("Exit", things, ui, "ExitGame");
        // CountText gets its own UIDO. The same pattern recurs in the game scene and in the tips
        // and gold panels.
        Txt("CountText", panel).gameObject.AddComponent<UIDO>();
    }

    static void Game()
    {
        Go("EventSystem", null);
        Go("GameSave", null).AddComponent<GameSave>();

        Transform panel = Canvas();
        Go("Mains", panel);
        // VagueMain starts hidden inside Secondary. The Using root starts hidden, and its Close
        // button calls CloseUsing on a UIDO on that root.
        Img("VagueMain", Go("Secondary", panel).transform, false);
        GameObject usingRoot = Go("Using", panel, false);
        UIDO closeUsing = usingRoot.AddComponent<UIDO>();
        Btn("Close", usingRoot.transform, closeUsing, "CloseUsing");
        Button back = Btn("BackToMain", panel);
        // The BackToMain listener passes false as its argument. The button is hidden until a
        // script shows it.
        back.onClick.AddPersistentListener(back.gameObject.AddComponent<UIDO>(), "BackToMain", false);
        back.gameObject.SetActive(false);

        Image bar = Img("ToolBar", panel);
        Tools tools = bar.gameObject.AddComponent<Tools>();
        tools.activingIma = Art("Active");
        tools.unactivingIma = Art("Inactive");
        Transform content = Go("Content", Go("Viewport", bar.transform).transform).transform;
        // Five empty slots are made, each with the inactive sprite and a ClickOnTools. They sit
        // under Canvas/Panel/ToolBar/Viewport/Content, the path the tests click when using a tool.
        for (int i = 0; i < 5; i++)
        {
            Image slot = Img("Tool", content);
            slot.sprite = tools.unactivingIma;
            slot.gameObject.AddComponent<ClickOnTools>();
        }
        tools.readingGlass = Btn("ReadingGlass", bar.transform, tools, "ReadTool").transform;
        tools.readingGlass.gameObject.SetActive(false);
        tools.toolName = Txt("ToolName", panel, "", false);

        Btn("TipsButton", panel).gameObject.AddComponent<Tips>();

        Image options = Img("Options", panel);
        ClickToShowUI show = options.gameObject.AddComponent<ClickToShowUI>();
        options.gameObject.AddComponent<UIDO>();
        Img("Gear", options.transform);
        // HidePos is placed at x = 5 as the options menu's hiding position. The buttons go under
        // Mask/Things.
        show.pHide = Go("HidePos", options.transform).transform;
        show.pHide.position = new Vector3(5, 0, 0);
        Transform mask = Go("Mask", options.transform).transform;
        show.ts = Go("Things", mask).transform;
        Btn("ADS", show.ts);
        Btn("Menu", show.ts);
        Btn("ShopButton", Go("ShopButton", show.ts).transform);
        // The Volume slider gets its VolumeSet on the same object.
        Go("Volume", show.ts).AddComponent<Slider>().gameObject.AddComponent<VolumeSet>();
        Button watch = Btn("WatchAD", show.ts);
        // WatchAD calls WatchUnityAD on its own UIDO and also carries an UnityADInteractable.
        watch.onClick.AddPersistentListener(watch.gameObject.AddComponent<UIDO>(), "WatchUnityAD");
        watch.gameObject.AddComponent<UnityADInteractable>();

        VideoButtonShow video = Go("VideoButton", panel).AddComponent<VideoButtonShow>();
        video.watchVideoButton = Btn("WatchVideo", video.transform);
        video.watchVideoButton.gameObject.AddComponent<DOTweenAnimation>();
        video.watchVideoButton.gameObject.SetActive(false);

        Txt("CountText", panel).gameObject.AddComponent<UIDO>();
        Go("TipsRoot", panel, false);
        Go("ShopRoot", panel, false);
        Go("noVideoRoot", panel, false);
        // The curtain anchors are placed at x = -1 and x = 1.
        Go("Curtain1Pos", panel).transform.position = new Vector3(-1, 0, 0);
        Go("Curtain2Pos", panel).transform.position = new Vector3(1, 0, 0);

        // Created last, after every object the game scene's scripts look up.
        Go("GameStart", null).AddComponent<GameStart>();
        Go("EachSecondsDo", null).AddComponent<EachSecondsDo>();
    }

    /// <summary>
    /// Gives a panel prefab a root Image and a close button. The button's click calls CloseMyself
    /// on a UIDO added to the root. The button is named "Close" unless told otherwise.
    /// </summary>
    static void Closable(GameObject go, string close = "Close")
    {
        go.AddComponent<Image>();
        Btn(close, go.transform, go.AddComponent<UIDO>(), "CloseMyself");
    }

    static void Prefabs()
    {
        Prefab("Tools/ToolPic", go => go.AddComponent<Image>());
        Prefab("Tools/EmptyTool", go =>
        {
            go.name = "Tool";
            go.AddComponent<Image>();
            go.AddComponent<ClickOnTools>();
        });
        Prefab("Tools/Tool", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<ClickOnTools>();
            Img("ToolPic", go.transform);
        });
        Prefab("UsingThings/Papers", go => go.AddComponent<Image>());
        Prefab("BackToMain", go =>
        {
            go.AddComponent<Button>().onClick.AddPersistentListener(go.AddComponent<UIDO>(), "BackToMain", false);
            go.AddComponent<Image>();
        });
        Prefab("TipsPanel", go =>
        {
            go.AddComponent<Image>();
            Img("TipsPic", go.transform);
            Txt("TipsText", go.transform);
            Txt("PageText", go.transform);
            Btn("Last", go.transform);
            Btn("Next", go.transform);
            Btn("Close", go.transform);
            Txt("CountText", go.transform).gameObject.AddComponent<UIDO>();
        });
        Prefab("CreateGoldPanel", go =>
        {
            go.AddComponent<Image>();
            Txt("Count", Go("Getting", go.transform).transform);
            Btn("Video", go.transform);
            Btn("Close", Go("Panel", go.transform).transform);
            Txt("Text", Go("Explain", go.transform).transform);
            Txt("CountText", go.transform).gameObject.AddComponent<UIDO>();
        });
        Prefab("noVideoPanel", go =>
        {
            go.AddComponent<Image>();
            Txt("Text", go.transform, "No video");
            Btn("close", Go("Panel", go.transform).transform);
        });
        Prefab("Rotating", go =>
        {
            go.AddComponent<DoRotate>();
            Img("Circle", go.transform);
        });
        // The root Image is fully clear. The characters start off to the sides, A at x = -5 and B
        // at x = 5. The speaking spots are PosA at -2 and PosB at 2. The dialogue test expects A
        // to move to -2 and later be back at -5 while B is at 2.
        Prefab("DialogueMask", go =>
        {
            go.AddComponent<Image>().color = Color.clear;
            DialogueControl dc = go.AddComponent<DialogueControl>();
            dc.contentMask = Img("Mask", go.transform).transform;
            dc.contentMask.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            dc.characters = new System.Collections.Generic.List<Transform> { Img("A", go.transform).transform, Img("B", go.transform).transform };
            dc.characters[0].position = new Vector3(-5, -2, 0);
            dc.characters[1].position = new Vector3(5, -2, 0);
            dc.posA = Go("PosA", go.transform).transform;
            dc.posA.position = new Vector3(-2, -2, 0);
            dc.posB = Go("PosB", go.transform).transform;
            dc.posB.position = new Vector3(2, -2, 0);
            dc.dialogueContent = Txt("Content", go.transform);
        });
        Prefab("NetWorkRequest", go =>
        {
            go.AddComponent<Image>();
            Txt("Text", go.transform, "Please connect to the network");
        });
        Prefab("SharePanel", go => Closable(go));
        Prefab("ClearDataPanel", go =>
        {
            Closable(go, "No");
            // Yes reuses the UIDO that Closable added, so Yes and No act on the same component.
            // Closable has to run first.
            Btn("Yes", go.transform, go.GetComponent<UIDO>(), "ClearData");
        });
        Prefab("AboutMe", go => Closable(go));
        // The item prefab is kept in a variable because MoreGamePanel's moreGamePre must point at
        // it. For that reason it is built before the panel.
        GameObject item = Prefab("MoreGameItem", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<Button>();
        });
        Prefab("MoreGamePanel", go =>
        {
            Closable(go);
            CreateMoreGameInfo more = go.AddComponent<CreateMoreGameInfo>();
            more.moreGamePre = item;
            more.content = Go("Content", go.transform).transform;
            more.loading = Txt("Loading", go.transform, "Loading");
        });
        Prefab("Em", go => { });
        Prefab("TipsShop", go =>
        {
            go.AddComponent<Image>();
            Transform you = Go("Image_you", Go("Panel", go.transform).transform).transform;
            Btn("BuyLevelTips", you);
            Btn("BuyAllTips", you);
        });
        // Each view prefab is a bare Image named after its last segment, so "W1/W1D" is named
        // "W1D".
        foreach (string view in new[] { "W1/W1D", "W1/W1N", "W1/WW1D", "W1/WW1N", "Y2/Y2", "Y3/Y3", "Y4/Y4", "Y5/Y5", "Y6/Y6", "Y7/Y7", "W1/Curtain1", "W1/Curtain2", "W4/AngryGirlLightMask" })
            Prefab(view, go => go.AddComponent<Image>());
    }
}
