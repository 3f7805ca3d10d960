// One builder per scene of the Scenes enum (build index = enum value), creating in code what Unity's scene files held:
// the game's own objects with the values and links their inspector fields need (README lists what each scene holds).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SmartLocalization.Editor;

public static class SceneBuilders
{
    /// <summary>Registers every scene, and the prefabs the game loads by Resources path.</summary>
    public static void Register()
    {
        // The ball's face: Ball finds its Image, Animator and BallSpriteAnimation among its children.
        Build.Parts[typeof(Ball)] = ball => Build.Part<BallSpriteAnimation>(ball, "Sprite", s =>
        {
            s.image = Build.With<Image>(s);
            Build.With<Animator>(s);
        });

        Engine.RegisterPrefab("Font Manager", Build.Prefab<FontManager>("Font Manager").gameObject);
        Engine.RegisterPrefab("Advert Manager", Build.Prefab<AdvertManager>("Advert Manager").gameObject);

        Engine.RegisterScene((int)Scenes.SplashSences, "SplashSences", Splash);
        Engine.RegisterScene((int)Scenes.Init, "Init", Menu);
        Engine.RegisterScene((int)Scenes.MainMenu, "MainMenu", Menu);
        Engine.RegisterScene((int)Scenes.Loading, "Loading", Loading);
        // Scene 4 (Scenes.Ingame) is named "Game": StoreGui reads Application.loadedLevelName == "Game".
        Engine.RegisterScene((int)Scenes.Ingame, "Game", Game);
        Engine.RegisterScene((int)Scenes.EditorMenu, "EditorMenu", EditorMenu);
        Engine.RegisterScene((int)Scenes.TerrainEditor, "TerrainEditor", TerrainEditor);
        Engine.RegisterScene((int)Scenes.RandomMenu, "RandomMenu", RandomMenu);
    }

    /// <summary>0: the splash, which loads "Init" after 5 s.</summary>
    static void Splash()
    {
        Build.Begin();
        Build.Add<SplashControl>();
        Build.End();
    }

    /// <summary>1 Init and 2 MainMenu: the menu with its screens and popups.</summary>
    static void Menu()
    {
        Build.Begin();
        MenuSystem menuSystem = Common();
        Transform gui = menuSystem.guiLayer.transform, popups = menuSystem.popupLayer.transform;
        Build.Add<Server_Miririo>("Server_Miririo");

        MainMenuGui main = Build.Hidden<MainMenuGui>("MainMenu", gui);
        LevelSelectGui levelSelect = StageSelect(gui);
        StoreGui store = Store(gui);
        CharacterSelectGui characters = Build.Hidden<CharacterSelectGui>("CharacterSelect", gui, CharacterSelect);
        SlotmachineGui slotmachine = Build.Hidden<SlotmachineGui>("Slotmachine", gui);
        MusicSelectGui music = MusicSelect(gui);
        DifficutlySelectGui difficulty = Build.Hidden<DifficutlySelectGui>("DifficultySelect", gui);
        PackLockedPopup packLocked = Build.Hidden<PackLockedPopup>("PackLockedPopup", popups);
        PackUnlockedPopup packUnlocked = Build.Hidden<PackUnlockedPopup>("PackUnlockedPopup", popups);
        NotEnoughCoinsPopup notEnoughCoins = Build.Hidden<NotEnoughCoinsPopup>("NotEnoughCoinsPopup", popups);
        VoicemakerInfoPopup voicemakerInfo = Build.Hidden<VoicemakerInfoPopup>("VoicemakerInfoPopup", popups);

        main.levelSelectPanel = levelSelect;
        Build.Add<SuperSecret>("SuperSecret", main.transform);   // the menu's hidden skip of the tutorial (a press pattern)
        main.backButton = Back(main, "ButtonExitPressed", false);
        Back(levelSelect, "ButtonOpenScreen", false, main);
        Back(store, "ButtonBackToPreviousScreen", false);
        Back(characters, "ButtonOpenScreenAndWaitAnimation", false, main);
        slotmachine.slotmachineCoinPopup = notEnoughCoins;
        slotmachine.menuButton = Back(slotmachine, "ButtonBackToPreviousScreen", false).GetComponent<Button>();
        music.coinPopup = notEnoughCoins;
        Back(music, "ButtonSelectMusicAndBack", false);
        Back(difficulty, "ButtonBackToPreviousScreen", false);
        Back(packLocked, "ButtonCloseCurrentPopup", true);
        Back(packUnlocked, "ButtonCloseCurrentPopup", true);
        Back(notEnoughCoins, "ButtonCloseCurrentPopup", true);
        Back(voicemakerInfo, "ButtonCloseCurrentPopup", true);
        // The debug options (hidden unless Resources/debugMode says 1), the server info and the age rating panel (by channel).
        Build.Add<DebugOptionsGui>("DebugOptions", main.transform);
        Build.With<ServerInfo>(Localized("ServerInfo", main.transform, "ServerInfo.Text"));
        Back(Build.Hidden<AgeOfRightPanelController>("AgeOfRight", gui, a =>
        {
            a.TextM4399 = Localized("TextM4399", a.transform, "AgeOfRight.M4399").gameObject;
            a.TextTaptap = Localized("TextTaptap", a.transform, "AgeOfRight.Taptap").gameObject;
        }), "ButtonBackToPreviousScreen", false);

        Build.Add<MenuController>("MenuController", set: m =>
        {
            m.mainMenuPanel = main;
            m.levelSelectPanel = levelSelect;
        });
        Build.End();
    }

    /// <summary>3: the loading screen between scenes; SceneLoader writes "Loading" into its one Text.</summary>
    static void Loading()
    {
        Build.Begin();
        Build.Add<LoadingScene>();
        Build.Add<Text>("LoadingText");
        Build.End();
    }

    /// <summary>4 "Game": a stage, a tutorial section or the daily challenge, with its controllers and panels.</summary>
    static void Game()
    {
        Build.Begin();
        MenuSystem menuSystem = Common();
        Transform gui = menuSystem.guiLayer.transform, popups = menuSystem.popupLayer.transform;

        Build.Add<BeatController>();
        Build.Add<LevelController>();
        Build.Add<BallController>();
        Build.Add<InputController>();
        // A world unit a screen pixel, as the editor's camera: a tile is 100 x 90 (ConfigDatabase), the culling shows the screen's tiles.
        Build.Add<CameraController>("Main Camera", set: c => c.gameCamera = Build.With<Camera>(c, cam => cam.orthographicSize = Screen.height / 2f));
        Build.Add<BackgroundShaderController>("Background", set: b =>
        {
            Build.With<RectTransform>(b);
            Build.With<Image>(b);
        });
        Build.Add<PlayStatsController>();
        Build.Add<FloatingNumberController>();
        Build.Add<StartMachineController>();
        Build.Add<DailyChallengeBuilder>();
        Build.Add<JumpIndicatorController>();

        // The in-game panel is the one left active: the game's layer opens it at start.
        IngameGui ingame = Build.Add<IngameGui>("Ingame", gui);
        ResultsGui results = Build.Hidden<ResultsGui>("Results", gui, r =>
        {
            // The checkpoint button (its cost, or free) and the free checkpoints' offer: shown after a death only.
            r.checkpointButtonReferences = new[] { Build.Part<CheckpointButtonReferences>(r, "Checkpoint", c =>
            {
                c.gameObject.SetActive(false);
                Build.Fill(Build.With<GuiObjectPlatformChecker>(c), 1, true);
            }) };
            r.checkpointFreeButton = Build.Part<Button>(r, "checkpointFreeButton", b => b.gameObject.SetActive(false));
            r.purchaseCost = Build.Part<Text>(r.checkpointFreeButton, "purchaseCost");
        });
        // The debug panel (hidden unless Resources/debugMode says 1) and the results' share panel (OnMouseDown of its buttons).
        Build.Add<DebugSectionText>("DebugSectionText", Build.Add<DebugIngameGui>("DebugIngame", ingame.transform).transform);
        GameObject share = Child("SharePanel", results, true);
        foreach (string button in new[] { "Sharetimeline Button", "Sharefriend Button", "Shareclose Button" })
            Build.Add<sharebuttonscript>(button, share.transform, s => s.sharepic = share);
        MusicSelectGui music = MusicSelect(gui);
        PreGameStoreGUI preGame = Build.Hidden<PreGameStoreGUI>("PreGameStore", gui, PreGameStore);
        StoreGui store = Store(gui);
        SlotmachineGui slotmachine = Build.Hidden<SlotmachineGui>("Slotmachine", gui);
        MenuPanel transition = Build.Hidden<MenuPanel>("TransitionPopup", popups);
        TutorialPopupGui tutorialPopup = Build.Hidden<TutorialPopupGui>("TutorialPopup", popups);
        PackUnlockedPopup packUnlocked = Build.Hidden<PackUnlockedPopup>("PackUnlockedPopup", popups);
        PackLockedPopup packLocked = Build.Hidden<PackLockedPopup>("PackLockedPopup", popups);
        ComingSoonPopup comingSoon = Build.Hidden<ComingSoonPopup>("ComingSoonPopup", popups);
        NotEnoughCoinsPopup notEnoughCoins = Build.Hidden<NotEnoughCoinsPopup>("NotEnoughCoinsPopup", popups);
        VoicemakerInfoPopup voicemakerInfo = Build.Hidden<VoicemakerInfoPopup>("VoicemakerInfoPopup", popups);

        Back(ingame, "ButtonMenuPressed", false);
        Back(results, "ButtonReturnToMainMenu", false);
        Back(preGame, "OnMenuButtonClick", false);
        Back(store, "ButtonBackToPreviousScreen", false);
        Back(music, "ButtonSelectMusicAndBack", false);
        Back(tutorialPopup, "ButtonOkPressed", true);
        music.coinPopup = notEnoughCoins;
        slotmachine.slotmachineCoinPopup = notEnoughCoins;
        slotmachine.menuButton = Back(slotmachine, "ButtonBackToPreviousScreen", false).GetComponent<Button>();
        Back(packUnlocked, "ButtonCloseCurrentPopup", true);
        Back(packLocked, "ButtonCloseCurrentPopup", true);
        Back(comingSoon, "ButtonCloseCurrentPopup", true);
        Back(notEnoughCoins, "ButtonCloseCurrentPopup", true);
        Back(voicemakerInfo, "ButtonCloseCurrentPopup", true);

        Build.Add<GameGuiController>("GameGui", set: g =>
        {
            g.gameGuiPanelManager = menuSystem.guiLayer;
            g.popupPanelManager = menuSystem.popupLayer;
            g.ingamePanel = ingame;
            g.resultsPanel = results;
            g.transitionPopup = transition;
            g.musicSelectGui = music;
            g.preGamePanel = preGame;
            g.storeGUI = store;
            g.backgroundObject = Child("Background", g, false);
        });
        Build.Add<GameController>("GameController");
        // Breaks a shield when one is used (GameController.onShieldUsed); after GameController, whose Awake it reads.
        Build.Add<ShieldCounter>("ShieldCounter", set: s => s.shieldBreakPrefab.Add(Build.Prefab<ShieldBreak>(set: b =>
            b.shieldParts = Enumerable.Range(0, 5).Select(i => Build.Part<Image>(b, "Part" + i, p => Build.With<Rigidbody2D>(p))).ToArray())));
        Build.End();
    }

    /// <summary>5: the level editor's menu.</summary>
    static void EditorMenu()
    {
        Build.Begin();
        Build.Add<EventSystem>("EventSystem");
        Build.Add<MainMenuPanelController>("EditorMenu");
        Build.End();
    }

    /// <summary>6: the level editor.</summary>
    static void TerrainEditor()
    {
        Build.Begin();
        Build.Add<EventSystem>("EventSystem");
        Build.Add<InputController>();
        Build.Add<TerrainEditorCameraController>();
        Build.Add<TerrainEditorGuiPropertySelectController>();
        Build.Add<TerrainEditorPanelController>();
        Build.Add<TerrainEditorGuiController>();
        Build.Add<TerrainEditorController>(set: t =>
        {
            // Its own object, apart from the tiles' canvas: a world unit a screen pixel; the first lane in the lower half, below the panel.
            t.mainCamera = Build.Add<Camera>("Main Camera", set: c =>
            {
                c.orthographicSize = Screen.height / 2f;
                c.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10f);
                c.gameObject.tag = "MainCamera";
            });
        });
        Build.End();
    }

    /// <summary>7: the daily challenge's test menu (seed, tiles, coins, weights).</summary>
    static void RandomMenu()
    {
        Build.Begin();
        Build.Add<EventSystem>("EventSystem");
        Build.Add<DailyChallengeSetupGui>(set: d =>
        {
            // The sliders' inspector values: equal weights.
            d.easySlider = Build.Part<Slider>(d, "easySlider", s => s.value = 1f);
            d.mediumSlider = Build.Part<Slider>(d, "mediumSlider", s => s.value = 1f);
            d.hardSlider = Build.Part<Slider>(d, "hardSlider", s => s.value = 1f);
        });
        Build.End();
    }

    /// <summary>What the menu and the game scene share: the event system, the screen cover, the waiting blocker,
    /// the connection check and the menu system with its two layers.</summary>
    static MenuSystem Common()
    {
        Build.Add<EventSystem>("EventSystem", set: e =>
        {
            Build.With<StandaloneInputModule>(e);
            Build.With<TouchInputModule>(e);
        });
        Build.Add<ScreenTransition>();
        Build.Add<WaitingBlocker>(set: w => w.blocker = Child("blocker", w, false));
        Build.Add<InternetChecker>();
        Build.Add<ScreenshotCreator>();
        MenuSystem menuSystem = Build.Add<MenuSystem>("MenuSystem");
        menuSystem.gameObject.tag = "MenuSystem";
        menuSystem.guiLayer = Build.Add<PanelManager>("GuiLayer", menuSystem.transform, ImShow);
        menuSystem.popupLayer = Build.Add<PanelManager>("PopupLayer", menuSystem.transform, ImShow);
        menuSystem.messgePopupPrefab = Build.Prefab<MessagePopup>("MessagePopup", p => Back(p, "ButtonCloseCurrentPopup", true));
        return menuSystem;
    }

    /// <summary>The advert picture a layer can show (MainMenuGui.ImShow): children "image" and "close", hidden.</summary>
    static void ImShow(PanelManager layer)
    {
        GameObject imShow = Child("ImShow", layer, false);
        Build.With<Image>(Build.With<Button>(Child("image", imShow.transform, true).transform));
        Build.With<Button>(Child("close", imShow.transform, true).transform);
        layer.ImShow = imShow;
    }

    static LevelSelectGui StageSelect(Transform gui)
    {
        int stages = Build.Prefab<Database>().levelPacks.Max(p => p.levelResources.Length);
        return Build.Hidden<LevelSelectGui>("LevelSelect", gui, l =>
        {
            l.stageButtons = new Button[stages];
            l.stageTexts = new Text[stages];
        });
    }

    static StoreGui Store(Transform gui)
    {
        Products[] products = { Products.shieldForever, Products.smallCoin1000, Products.OpenAllMap, Products.FreeCheckpoints };
        return Build.Hidden<StoreGui>("Store", gui, s =>
        {
            s.storeItems = products.Select(p => Build.Prefab<StoreItem>(p.ToString(), i => i.productToBuy = p)).ToArray();
            s.storeScroll = Build.With<ScrollRect>(Child("storeScroll", s, true).transform);
        });
    }

    static void CharacterSelect(CharacterSelectGui c)
    {
        Build.With<Animator>(c);
        // The snapping starts disabled: CharacterSelectGui enables it once the characters are listed.
        ScrollRectSnap snap = Build.Add<ScrollRectSnap>("Characters", c.transform, s => s.enabled = false);
        c.scrollRect = Build.With<ScrollRect>(snap);
        c.scrollRectSnapComponent = snap;
        c.sampleCharacterPrefab = Build.Add<SampleCharacter>("SampleCharacter", snap.transform);
        c.sampleStartMashine = Build.Add<CharacterSelectMachine>("StartMachine", c.transform);
        Build.Add<Text>("CharacterName", c.sampleStartMashine.transform);
        // The price shows on its coin image: hiding the image for an owned character hides the price.
        c.characterPriceImage = Build.Part<Image>(c, "characterPriceImage");
        c.characterPriceText = Build.Part<Text>(c.characterPriceImage, "characterPriceText");
    }

    static MusicSelectGui MusicSelect(Transform gui)
    {
        MusicSelectGui music = Build.Hidden<MusicSelectGui>("MusicSelect", gui);
        Build.Add<HintController>("Hint", music.transform);
        VoicemakerController voicemaker = Build.Add<VoicemakerController>("Voicemaker", music.transform);
        Build.Add<DebugVoiceMakerGui>("DebugVoiceMaker", voicemaker.transform);
        voicemaker.recordButton = VoiceButton(voicemaker, "recordButton", VoicemakerController.ActionType.Record, out voicemaker.recordButtonController);
        voicemaker.playButton = VoiceButton(voicemaker, "playButton", VoicemakerController.ActionType.Play, out voicemaker.playButtonController);
        voicemaker.removeButton = VoiceButton(voicemaker, "removeButton", VoicemakerController.ActionType.Delete, out voicemaker.removeButtonController);
        VoiceType[] voices = { VoiceType.Jump001, VoiceType.Jump002, VoiceType.Jump003, VoiceType.Jump004 };
        voicemaker.selectorButtons = voices.Select((v, i) => Build.Add<VoicemakerTypeSelectorPressed>("Voice" + (i + 1), voicemaker.transform, s =>
        {
            s.voiceType = v;
            s.buttonIndex = i;
            s.button = Build.With<Button>(s);
            s.buttonController = Build.With<ButtonController>(s);
        })).ToArray();
        return music;
    }

    /// <summary>The voice maker's record, play and delete buttons: the game's handler (VoicemakerButtonPressed) on each.</summary>
    static Button VoiceButton(VoicemakerController voicemaker, string name, VoicemakerController.ActionType action, out ButtonController controller)
    {
        VoicemakerButtonPressed pressed = Build.Part<VoicemakerButtonPressed>(voicemaker, name, b =>
        {
            b.voicemakerController = voicemaker;
            b.actionType = action;
        });
        controller = Build.With<ButtonController>(pressed);
        return Build.With<Button>(pressed);
    }

    static void PreGameStore(PreGameStoreGUI p)
    {
        preGameStore[] shields = { preGameStore.shield1, preGameStore.shield2, preGameStore.shield3, preGameStore.shield3Forever };
        p.storeItems = shields.Select(s => Build.Prefab<PreGameStoreItem>(s.ToString(), i =>
        {
            shieldItem item = shieldItem.GetItem(s);
            i.productToBuy = s;
            i.coinPrice = item.coinNumber;
            i.lifePrice = item.life;
            Build.With<Button>(i);
        })).ToArray();
        p.shieldText = Child("shieldText", p, false);
        Build.Add<Text>("Shields", p.shieldText.transform);
    }

    /// <summary>A panel's back button: BackButtonController clicks it when "back" is pressed; the click calls the
    /// panel's method of that name (with the panel argument, if given).</summary>
    static BackButtonController Back(Component panel, string method, bool popup, MenuPanel argument = null)
    {
        return Build.Part<BackButtonController>(panel, "Back", b =>
        {
            b.priority = popup ? BackPriority.Popup : BackPriority.Normal;
            Build.With<Button>(b);
            Build.With<PersistentCall>(b, c =>
            {
                c.method = method;
                c.argument = argument;
            });
        });
    }

    /// <summary>A scene text in the language's words (LocalizedText, by key) and font (LocalizedFont).</summary>
    static Text Localized(string name, Transform parent, string key)
    {
        Text text = Build.Add<Text>(name, parent);
        Build.With<LocalizedText>(text, l => l.localizedKey = key);
        Build.With<LocalizedFont>(text);
        return text;
    }

    static GameObject Child(string name, Component parent, bool active)
    {
        return Child(name, parent.transform, active);
    }

    static GameObject Child(string name, Transform parent, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }
}
