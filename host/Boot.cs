/*
 * Prepares the process, then starts the first scene. Run copies the options into StandIn and
 * SteamManager and makes sure the save directory exists. Inside the callback given to
 * StandIn.Build, it registers the map and character assets and creates the objects that live
 * through every scene. It then registers each scene builder under its scene name and loads Splash.
 * Master data is read through Table, which fills a new ScriptableObject from a JSON file under
 * DataDir. The scene builders call back into Input, CharacterPrefab and CreditPanelPrefab, so
 * every scene gets fresh input objects and its own credit panel.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Boot: the stand-in settings, the data loaded into the tables, the assets registered with
/// Addressables, the objects kept across scenes, the scene builders; then Splash loads.
/// </summary>
public static class Boot
{
    public static string DataDir
    {
        // Resolved from AppContext.BaseDirectory, the application's base directory rather than the
        // working directory, so the data folder is found wherever the process is launched from.
        get { return Path.Combine(AppContext.BaseDirectory, "data"); }
    }

    public static void Run(Options options)
    {
        StandIn.DebugBuild = options.debug;
        StandIn.SystemLanguage = options.systemLanguage;
        // A null saveDir keeps StandIn's existing PersistentDataPath. Either way the next line
        // creates the directory, and Directory.CreateDirectory does nothing when it already
        // exists.
        if (options.saveDir != null)
        {
            StandIn.PersistentDataPath = options.saveDir;
        }
        Directory.CreateDirectory(StandIn.PersistentDataPath);
        // Set on the static before any SteamManager component exists; that component is only added
        // later, in KeptObjects.
        SteamManager.HostLanguage = options.steamLanguage;

        // The callback runs after the settings above are in place, with RegisterAssets first. Both
        // it and KeptObjects read files under DataDir, so a missing data file throws from here.
        StandIn.Build(() =>
        {
            RegisterAssets();
            KeptObjects(options);
        });

        // The names are the ones passed to SceneManager.LoadScene; Splash has to be registered
        // before the load that follows.
        StandIn.RegisterScene("Splash", TitleScenes.Splash);
        StandIn.RegisterScene("Start", TitleScenes.Start);
        StandIn.RegisterScene("Debug", TitleScenes.Debug);
        StandIn.RegisterScene("Main", MainScene.Build);
        SceneManager.LoadScene("Splash");
        StandIn.RunFrame();
    }

    /// <summary>A master table read from data/ in JsonUtility's shape ({"rows":[…]}).</summary>
    public static T Table<T>(string file) where T : ScriptableObject, new()
    {
        // new T() is why T needs a parameterless constructor. FromJsonOverwrite writes only the
        // fields the JSON names, so fields absent from the file keep their defaults, and a missing
        // file throws from File.ReadAllText. Each call reads and builds anew, so ObjName.json
        // loaded here and in KeptObjects gives two separate tables.
        T table = new T();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(DataDir, file)), table);
        return table;
    }

    /// <summary>Each map under its id, and a blank character prefab under each ObjName fileName.</summary>
    public static void RegisterAssets()
    {
        // Only .tmx files directly in data/Maps are taken, since GetFiles does not recurse by
        // default. For example, data/Maps/town.tmx is registered under "town" as a TextAsset
        // holding the whole file.
        foreach (string file in Directory.GetFiles(Path.Combine(DataDir, "Maps"), "*.tmx"))
        {
            Addressables.Register(Path.GetFileNameWithoutExtension(file), new TextAsset(File.ReadAllText(file)));
        }
        // One prefab per ObjName row, registered under that row's fileName and kept as an asset.
        foreach (ObjName row in Table<ObjNameTable>("ObjName.json").rows)
        {
            GameObject prefab = CharacterPrefab(row.fileName);
            StandIn.KeepAsAsset(prefab);
            Addressables.Register(row.fileName, prefab);
        }
    }

    /// <summary>A map character as its prefab holds it: tagged destroy (a map change removes it),
    /// MapObject and Character, ImageWrap with its Animator, the Player sprite and shadow under it,
    /// and a balloon Animator.</summary>
    public static GameObject CharacterPrefab(string name)
    {
        GameObject root = new GameObject(name);
        root.tag = "destroy";
        // mapObject is held so the balloon Animator and the four facing sprites can be wired into
        // it below; Character gets no setup here.
        MapObject mapObject = root.AddComponent<MapObject>();
        root.AddComponent<Character>();
        GameObject imageWrap = new GameObject("ImageWrap");
        imageWrap.transform.SetParent(root.transform, false);
        // This Animator is not stored in any field, so code that needs it must find it under the
        // root.
        imageWrap.AddComponent<Animator>();
        GameObject sprite = new GameObject("Player");
        sprite.transform.SetParent(imageWrap.transform, false);
        sprite.AddComponent<SpriteRenderer>();
        GameObject shadow = new GameObject("shadow");
        // The shadow is only a named transform under ImageWrap, with no components.
        shadow.transform.SetParent(imageWrap.transform, false);
        GameObject balloon = new GameObject("Balloon");
        balloon.transform.SetParent(root.transform, false);
        mapObject.BalloonAnim = balloon.AddComponent<Animator>();
        // Sprites are named from the prefab name: "Npc" gives "Npc_LB", "Npc_LU", "Npc_RB" and
        // "Npc_RU". MainScene.BuildPlayer overwrites all four for the player.
        mapObject.LBSprite = Make.Sprite(name + "_LB");
        mapObject.LUSprite = Make.Sprite(name + "_LU");
        mapObject.RBSprite = Make.Sprite(name + "_RB");
        mapObject.RUSprite = Make.Sprite(name + "_RU");
        return root;
    }

    /// <summary>The credit panel prefab (CreditPanelPref of the title and the ending): scrolled
    /// credits and a B close button.</summary>
    public static GameObject CreditPanelPrefab()
    {
        GameObject panel = Make.Obj("CreditPanel");
        panel.AddComponent<ScrollRect>();
        panel.AddComponent<Image>();
        CreditPanel credit = panel.AddComponent<CreditPanel>();
        // Every credit line is parented to the object at the end of "Viewport/Content", and
        // ContentRect is that object's RectTransform.
        GameObject content = Make.Path(panel, "Viewport/Content");
        content.AddComponent<SimpleScrollControl>();
        credit.ContentRect = content.GetComponent<RectTransform>();
        credit.Element1 = Credit("Element1", content, "Credits");
        // Element2 is only placed in the content; CreditPanel holds no field for it.
        Credit("Element2", content, "Staff");
        // Each of the array fields gets a single line here.
        credit.TransLation = new GameObject[] { Credit("Translation", content, "Translation") };
        credit.ElementCH = new GameObject[] { Credit("TranslationCH", content, "中文翻译") };
        // Logo entries are credit lines with empty text.
        credit.CHLogo = Credit("CHLogo", content, "");
        credit.Element6 = Credit("Element6", content, "Music");
        credit.EndElement = new GameObject[] { Credit("End", content, "Thank you for playing") };
        credit.DraneViaLogo = Credit("DraneViaLogo", content, "");
        GameObject close = Make.Obj("CloseButton", panel);
        CloseButton closeButton = close.AddComponent<CloseButton>();
        closeButton.Frame = close.AddComponent<Image>();
        closeButton.ButtonIcon = Make.Image("Icon", close);
        closeButton.CloseText = Make.Text("Text", close, "B Close");
        credit.closeButton = close;
        // Kept as an asset so it can serve as CreditPanelPref. Each call builds a separate panel,
        // and the Main and Start scenes each call it.
        StandIn.KeepAsAsset(panel);
        return panel;
    }

    private static GameObject Credit(string name, GameObject content, string text)
    {
        // Each credit line is one Text object that also carries a HorizontalLayoutGroup. The
        // GameObject, not the Text, is returned so callers can store it in GameObject fields.
        Text line = Make.Text(name, content, text);
        line.gameObject.AddComponent<HorizontalLayoutGroup>();
        return line.gameObject;
    }

    public static void KeptObjects(Options options)
    {
        GameObject nonDestroy = new GameObject("NonDestoryManager");
        NonDestoryManager manager = nonDestroy.AddComponent<NonDestoryManager>();
        manager.pubMode = options.pubMode;
        // The localization table is read from data like the master tables; the seven fonts come
        // from Make.Font by name.
        manager.localize_text = Table<Localize_Text>("Localize_Text.json");
        manager.fontJP = Make.Font("fontJP");
        manager.fontCH = Make.Font("fontCH");
        manager.fontEN = Make.Font("fontEN");
        manager.fontRU = Make.Font("fontRU");
        manager.fontKO = Make.Font("fontKO");
        manager.fontTH = Make.Font("fontTH");
        manager.fontTU = Make.Font("fontTU");
        // Line spacing is set to 1 for JP, CH, KO and TU only; any other spacing fields keep their
        // defaults.
        manager.lineSpacingJP = 1f;
        manager.lineSpacingCH = 1f;
        manager.lineSpacingKO = 1f;
        manager.lineSpacingTU = 1f;

        GameObject resObject = new GameObject("Res");
        // Res and MasterDataManager share the "Res" object, and res.master points at that same
        // MasterDataManager.
        Res res = resObject.AddComponent<Res>();
        MasterDataManager master = resObject.AddComponent<MasterDataManager>();
        master.mapData = Table<MapDataTable>("MapData.json");
        master.eventFlow = Table<EventFlowTable>("EventFlow.json");
        master.mapMoveEvent = Table<MapMoveEventTable>("MapMoveEvent.json");
        master.mapObjFlow = Table<MapObjFlowTable>("MapObjFlow.json");
        master.objNameTable = Table<ObjNameTable>("ObjName.json");
        master.initGameStateTable = Table<InitGameStateTable>("InitGameState.json");
        master.initSaveSlotTable = Table<InitSaveSlotTable>("InitSaveSlot.json");
        res.master = master;

        // SoundManager's own AudioSource sits on the root, with two more on the children subAudio
        // and SEAudio.
        GameObject soundObject = new GameObject("SoundManager");
        SoundManager sound = soundObject.AddComponent<SoundManager>();
        soundObject.AddComponent<AudioSource>();
        GameObject subAudio = new GameObject("subAudio");
        subAudio.transform.SetParent(soundObject.transform, false);
        subAudio.AddComponent<AudioSource>();
        GameObject seAudio = new GameObject("SEAudio");
        seAudio.transform.SetParent(soundObject.transform, false);
        seAudio.AddComponent<AudioSource>();
        sound.MenuSE = Clips("menuSE", 4);
        // The BGM array gets one more clip than there are BGM titles, and never fewer than 4. For
        // example, 10 titles give 11 clips, bgm0 through bgm10, while 2 titles still give 4.
        sound.BGM = Clips("bgm", Math.Max(4, ConstUtil.BGM.BGM_TITLE.Length + 1));
        sound.SE = Clips("se", 4);

        GameObject db = new GameObject("DBManager");
        db.AddComponent<DBManager>();
        GameObject charge = new GameObject("ChargeManger");
        charge.AddComponent<ChargeManger>();
        GameObject steam = new GameObject("SteamManager");
        steam.AddComponent<SteamManager>();

        // Only the roots are marked; subAudio and SEAudio survive scene loads as children of
        // SoundManager.
        foreach (GameObject kept in new GameObject[] { nonDestroy, resObject, soundObject, db, charge, steam })
        {
            UnityEngine.Object.DontDestroyOnLoad(kept);
        }
    }

    private static AudioClip[] Clips(string name, int count)
    {
        // Clip names count up from 0, so Clips("se", 4) makes se0 through se3. A count of 0 gives
        // an empty array.
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = Make.Clip(name + i);
        }
        return clips;
    }

    /// <summary>What every scene holds for input: the EventSystem with IgnoreMouseInputModule
    /// (submit A, MoveH, MoveV) and CustomInput, and the ControllerManager.</summary>
    public static ControllerManager Input()
    {
        // Called by every scene builder, and nothing here is marked DontDestroyOnLoad, so each
        // scene gets its own EventSystem and ControllerManager.
        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
        // IgnoreMouseInputModule is looked up by name in CustomInput's assembly. The cast means
        // that type must derive from StandaloneInputModule, or this line throws
        // InvalidCastException.
        UnityEngine.EventSystems.StandaloneInputModule module = (UnityEngine.EventSystems.StandaloneInputModule)eventSystem.AddComponent(typeof(CustomInput).Assembly.GetType("IgnoreMouseInputModule"));
        module.submitButton = "A";
        module.horizontalAxis = "MoveH";
        module.verticalAxis = "MoveV";
        CustomInput input = eventSystem.AddComponent<CustomInput>();
        input.standaloneInputModule = module;

        GameObject controller = new GameObject("ControllerManager");
        ControllerManager manager = controller.AddComponent<ControllerManager>();
        manager.customInput = input;
        // Sized to the number of B_KEY values and indexed by (int)key, so the keys' values must
        // run from 0 to count-1. For example, a key with value 2 gets the sprite "button" plus its
        // name at index 2.
        manager.buttonSprites = new Sprite[Enum.GetValues(typeof(B_KEY)).Length];
        foreach (B_KEY key in Enum.GetValues(typeof(B_KEY)))
        {
            manager.buttonSprites[(int)key] = Make.Sprite("button" + key);
        }
        return manager;
    }
}
