/*
 * Builds the start scenes in code and registers them with Engine by name: a boot scene, the main
 * menu and a demo menu. Each builder creates objects through the Kit helpers, adding components
 * and filling their serialized fields from name/value pairs, so later objects can be handed to the
 * fields of earlier ones. Managers() builds the shared manager object and the event system, and
 * every builder calls it before anything that looks those objects up. The Texts table feeds the
 * translation assets, and a row's position is the index that a key and its texts share in every
 * list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.AKChroma;
using Assets.Scripts.Manager;
using Assets.Scripts.Model;
using Assets.Scripts.ScriptableObjects;
using Assets.Scripts.Translation;
using Assets.Scripts.UI;
using Headless;
using Rewired;
using Rewired.Integration.UnityUI;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The scenes of the start, built in code as their scene files would hold them: the boot scene
/// (logos and the game's modes) and the main menu with its submenus.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The name the boot scene is registered under, and the one Program loads first.
    /// </summary>
    public const string Boot = "logos";

    /// <summary>The menus' translation keys and their English and Spanish texts.</summary>
    public static readonly string[][] Texts =
    {
        new[] { "MENU_NEW_GAME", "New game", "Nueva partida" },
        new[] { "MENU_CONTINUE", "Continue", "Continuar" },
        new[] { "MENU_OPTIONS", "Options", "Opciones" },
        new[] { "MENU_CREDITS", "Credits", "Créditos" },
        new[] { "MENU_CLASSIC", "Classic mode", "Modo clásico" },
        new[] { "MENU_BOSS_RUSH", "Boss rush", "Jefes seguidos" },
        new[] { "MENU_LEVEL_SELECTION", "Level selection", "Elegir nivel" },
        new[] { "MENU_EXIT", "Exit", "Salir" },
        new[] { "POPUP_OVERWRITE", "Overwrite the saved game?", "¿Sobrescribir la partida?" },
        new[] { "OPTIONS_MASTER", "Master volume", "Volumen general" },
        new[] { "OPTIONS_MUSIC", "Music volume", "Volumen de música" },
        new[] { "OPTIONS_SFX", "Effects volume", "Volumen de efectos" },
        new[] { "OPTIONS_FULLSCREEN", "Full screen", "Pantalla completa" },
        new[] { "OPTIONS_VSYNC", "Vertical sync", "Sincronía vertical" },
        new[] { "OPTIONS_VIBRATION", "Vibration", "Vibración" },
        new[] { "LANGUAGE_ENGLISH", "English", "Inglés" },
        new[] { "LANGUAGE_SPANISH", "Spanish", "Español" },
        new[] { "DIET_ONIGIRI", "Onigiri", "Onigiri" },
        new[] { "DIET_HAMBURGER", "Hamburger", "Hamburguesa" },
        new[] { "ASSIST_INFINITE_LIVES", "Infinite lives", "Vidas infinitas" },
        new[] { "ASSIST_CONTROLS", "Assisted controls", "Controles asistidos" },
        new[] { "ASSIST_COLLISION", "Assisted collision", "Colisión asistida" },
        new[] { "ASSIST_CONFIRM", "Turn it on?", "¿Activarlo?" },
        new[] { "CONTROLS_JUMP", "Jump", "Saltar" },
        new[] { "CONTROLS_PUNCH", "Punch", "Golpear" },
        new[] { "CREDITS", "Thanks for playing", "Gracias por jugar" },
    };

    /// <summary>Registers the scenes of the start; the boot scene's modes are its scene data.</summary>
    public static void Register(bool demoMode = false, bool debugMode = false, DrmMode.DrmType drm = DrmMode.DrmType.NONE)
    {
        // The lambda captures the mode flags, so a builder that takes no arguments still builds
        // the boot scene with the modes given to Register.
        Engine.RegisterScene(Boot, () => BuildBoot(demoMode, debugMode, drm));
        Engine.RegisterScene("main_menu", BuildMainMenu);
        Engine.RegisterScene("demo_menu", BuildDemoMenu);
    }

    private static void BuildBoot(bool demoMode, bool debugMode, DrmMode.DrmType drm)
    {
        // The Rewired input manager comes first in the boot scene, with its data from
        // RewiredConstants.InputData.Create().
        GameObject input = Obj("Rewired Input Manager");
        Add<InputManager>(input, "userData", RewiredConstants.InputData.Create());
        // The binary keyboard-map store sits on the same object as the InputManager.
        Add<Rewired.Data.UserDataStore_BinaryFile>(input);

        // Modes and managers come before the logos. Both store manager objects are always added,
        // and the chosen store only reaches DrmMode's drmType field.
        Modes(demoMode, debugMode, drm);
        Managers();
        Obj("Steam Manager").AddComponent<SteamManager>();
        Obj("Epic Manager").AddComponent<EpicManager>();
        GameObject logos = Obj("Logos");
        // ClipEvent reads this Animator for its speed; without an Animator the speed stays 1.
        logos.AddComponent<Animator>();
        Add<Logos>(logos);
        // With no trigger, the clip starts at once and calls LoadNextScene after 4 seconds of
        // play. The speed is the animator's speedMultiplier, but never below 1: at 2 the scene
        // moves on after 2 seconds, and at 0.5 it still takes 4. Program waits 6 seconds after
        // loading, which covers the unsped clip.
        Add<ClipEvent>(logos, "length", 4f, "method", "LoadNextScene", "speedParameter", "speedMultiplier");
    }

    /// <summary>The boot scene's objects that set the game's modes.</summary>
    public static GameObject Modes(bool demoMode = false, bool debugMode = false, DrmMode.DrmType drm = DrmMode.DrmType.NONE)
    {
        // The mode object is returned so that a caller building a scene by hand can keep it. Each
        // mode's field is set straight from the arguments.
        GameObject modes = Obj("Modes");
        Add<DrmMode>(modes, "drmType", drm);
        Add<DemoMode>(modes, "enableDemoMode", demoMode);
        Add<DebugMode>(modes, "enableDebugMode", debugMode);
        // KoreanMode is added with its defaults, since no argument sets it.
        Add<KoreanMode>(modes);
        return modes;
    }

    /// <summary>The managers every scene holds (as one prefab), and the UI event system.</summary>
    public static GameObject Managers()
    {
        GameObject managers = Obj("Managers");
        // ModeSwapManager gets no circle animators, and a mask animator added on the managers
        // object itself.
        Add<ModeSwapManager>(managers, "circlesAnimators", new Animator[0], "maskAnimator", managers.AddComponent<Animator>());
        // The keys list is built from column 0 of Texts and each language from its own column. Row
        // i means the same entry in all three lists: MENU_OPTIONS, "Options" and "Opciones" all
        // sit at index 2.
        Add<TranslationManager>(managers, "keys", Language(SystemLanguage.English, 0), "languagesScriptables",
            new[] { Language(SystemLanguage.English, 1), Language(SystemLanguage.Spanish, 2) });

        AudioMixer mixer = Asset<AudioMixer>("Mixer");
        // All seven audio sources route to this one "Master" group of the "Mixer" asset.
        AudioMixerGroup group = Asset<AudioMixerGroup>("Master", "audioMixer", mixer);
        GameObject audio = Obj("Audio", managers);
        // Holds name/value pairs for Add<AudioManager>, two slots for each of the seven sources (7
        // × 2 = 14). If a source name is added, this size must grow to 2 × names.Length, or the
        // loop overruns the array.
        object[] sources = new object[14];
        string[] names = { "retroMusicAudioSource", "remakeMusicAudioSource", "crossFadeMusicAudioSource", "soundsAudioSource", "ambientAudioSource", "dialoguesAudioSource", "uiAudioSource" };
        for (int i = 0; i < names.Length; i++)
        {
            // Each source's object name doubles as the AudioManager field it fills, so the even
            // slot is the field name and the odd slot is its value.
            sources[2 * i] = names[i];
            sources[2 * i + 1] = Add<AudioSource>(Obj(names[i], audio), "outputAudioMixerGroup", group);
        }
        // The sound player prefab gets an AudioSource and a SoundPlayer, and is set on the
        // AudioManager once that component exists.
        GameObject soundPlayer = Engine.Prefab("Sound Player");
        soundPlayer.AddComponent<AudioSource>();
        soundPlayer.AddComponent<SoundPlayer>();
        Add<AudioManager>(audio, sources).name = "Audio";
        Engine.Set(audio.GetComponent<AudioManager>(), "soundPlayerPrefab", soundPlayer);

        // These managers are added with their default field values.
        Add<SceneLoader>(managers);
        Add<SaveGameManager>(managers);
        Add<OptionsManager>(managers);
        Add<GamepadTypeManager>(managers);
        // The key sprites cover every key. actionNames is a list of KeyboardRemappingManager's
        // nested ActionName type, filled by ListOf from one pair list per action, each pairing a
        // KeyboardAction with a name.
        Add<KeyboardRemappingManager>(managers, "keySpriteMapping", KeySprites(), "actionNames", ListOf(typeof(KeyboardRemappingManager), "ActionName",
            Action(KeyboardAction.UP, "Movement Up"), Action(KeyboardAction.DOWN, "Movement Down"),
            Action(KeyboardAction.LEFT, "Movement Left"), Action(KeyboardAction.RIGHT, "Movement Right"),
            Action(KeyboardAction.JUMP, "Jump"), Action(KeyboardAction.PUNCH, "Punch"), Action(KeyboardAction.FIRE, "Fire"),
            Action(KeyboardAction.USE_ITEM, "UI Use Item"), Action(KeyboardAction.CONFIRM_DIALOG, "UI Confirm Dialog"),
            Action(KeyboardAction.CHANGE_ITEM_LEFT, "UI Previous Item"), Action(KeyboardAction.CHANGE_ITEM_RIGHT, "UI Next Item"),
            Action(KeyboardAction.SWAP, "Swap"), Action(KeyboardAction.CROUCH, "Crouch"), Action(KeyboardAction.ENTER, "Enter")));
        Add<VibrationManager>(managers);
        Add<AchievementsManager>(managers);
        // ChromaManager takes its colour from a "Chroma Color" asset.
        Add<ChromaManager>(managers, "chromaColor", Asset<ChromaColor>("Chroma Color"));

        // Each scene built here gets its own event system, reading its UI input through Rewired's
        // standalone input module. BuildMainMenu later finds this EventSystem to set its first
        // selection.
        GameObject events = Obj("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<RewiredStandaloneInputModule>();
        return managers;
    }

    /// <summary>
    /// Gives the "action" and "name" pairs that ListOf sets on one ActionName item.
    /// </summary>
    private static object[] Action(KeyboardAction action, string name) => new object[] { "action", action, "name", name };

    private static LanguageTranslation Language(SystemLanguage language, int column)
    {
        // The asset is named after the language, and its texts list is filled from one column of
        // Texts in row order.
        LanguageTranslation translation = Asset<LanguageTranslation>(language.ToString(), "language", language);
        foreach (string[] row in Texts) translation.texts.Add(row[column]);
        return translation;
    }

    /// <summary>The keys that may be bound, each with its (blank) icon; the menu keys may not.</summary>
    private static KeySpriteMapping KeySprites()
    {
        KeySpriteMapping mapping = Asset<KeySpriteMapping>("Key Sprites");
        // Each key after None gets a remake sprite and a retro sprite asset, named "<key> key" and
        // "<key> retro key", so Space gets "Space key" and "Space retro key".
        mapping.keySprites = new List<KeySprite>();
        foreach (KeyboardKeyCode key in Enum.GetValues(typeof(KeyboardKeyCode)))
        {
            if (key == KeyboardKeyCode.None) continue;
            mapping.keySprites.Add(new KeySprite { key = key, spriteRemake = Asset<Sprite>(key + " key"), spriteRetro = Asset<Sprite>(key + " retro key") });
        }
        // Escape, Return and Backspace are the keys that may not be bound.
        mapping.forbiddenKeys = new List<KeyboardKeyCode> { KeyboardKeyCode.Escape, KeyboardKeyCode.Return, KeyboardKeyCode.Backspace };
        return mapping;
    }

    /// <summary>A line of text whose key is translated.</summary>
    public static GameObject Text(string name, GameObject parent, string key, float y = 0)
    {
        // The text is placed at (0, y). Its content is the translation key itself, with a
        // Translator added next to it.
        GameObject go = Obj(name, parent).At(0, y);
        Add<TextMeshProUGUI>(go, "m_text", key);
        go.AddComponent<Translator>();
        return go;
    }

    public static Button Button(string name, GameObject parent, string key, float y, UnityEngine.Events.UnityAction onClick = null)
    {
        GameObject go = Text(name, parent, key, y);
        Button button = go.AddComponent<Button>();
        go.AddComponent<OnSelectMakeSound>();
        // The listener is optional: New Game and Load Game are built here without one.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static void BuildMainMenu()
    {
        // Managers must come first. The EventSystem lookup at the end of this builder and
        // OptionsMenu's SaveGameManager lookup both find objects that Managers() creates.
        Managers();
        GameObject canvas = Obj("Canvas");
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera's resolution controller gets the canvas's scaler as its only canvas.
        Add<CameraResolutionController>(camera, "canvasses", new[] { canvas.AddComponent<GMSCanvasScaler>() });
        // The info labels are built before the menus because each menu takes them as a field.
        InfoLabels infoLabels = InfoLabels(canvas);

        GameObject menuObject = Obj("Main Menu", canvas);
        MainMenu menu = menuObject.AddComponent<MainMenu>();
        GameObject items = Obj("Items", menuObject);
        GameObject music = Obj("Menu Music", menuObject);
        AudioSource musicSource = music.AddComponent<AudioSource>();
        // The options menu and its submenus are built inactive before the main items and wired to
        // the menu.
        GameObject options = OptionsMenu(canvas, menu, infoLabels);
        GameObject popup = Obj("New Game Popup", canvas, false);
        Text("Question", popup, "POPUP_OVERWRITE");
        Add<NewGamePopup>(popup, "mainMenu", menu);

        // The items stack downward one unit apart, from New Game at 0 to Exit at -7.
        Button newGame = Button("New Game", items, "MENU_NEW_GAME", 0);
        Button loadGame = Button("Load Game", items, "MENU_CONTINUE", -1);
        Button optionsButton = Button("Options", items, "MENU_OPTIONS", -2, menu.ShowOptions);
        Button creditsButton = Button("Credits", items, "MENU_CREDITS", -3, menu.ShowCredits);
        Button classic = Button("Classic Mode", items, "MENU_CLASSIC", -4, menu.ClassicMode);
        Button bossRush = Button("Boss Rush", items, "MENU_BOSS_RUSH", -5, menu.BossRush);
        Button levelSelection = Button("Level Selection", items, "MENU_LEVEL_SELECTION", -6, menu.LevelSelection);
        Button("Exit", items, "MENU_EXIT", -7, menu.ExitGame);
        // The three Lock objects are new children of the buttons they belong to. continueKey and
        // newGameKey hold Texts keys, and the theme asset gets a 60-second clipLength. The credits
        // screen and level selector are built inside this call.
        Fields(menu, "infoLabels", infoLabels, "optionsMenuParent", options, "mainMenuParent", items,
            "newGameButton", newGame, "loadGameButton", loadGame, "optionsMenuButton", optionsButton, "creditsScreenButton", creditsButton,
            "classicModeButton", classic, "bossRushButton", bossRush, "levelSelectionButton", levelSelection,
            "classicModeLock", Obj("Lock", classic.gameObject), "bossRushLock", Obj("Lock", bossRush.gameObject), "levelSelectionLock", Obj("Lock", levelSelection.gameObject),
            "continueKey", "MENU_CONTINUE", "newGameKey", "MENU_NEW_GAME", "newGamePopup", popup.GetComponent<NewGamePopup>(),
            "menuMusicSource", musicSource, "mainMenuMusicClip", Asset<AudioClip>("Main Menu Theme", "clipLength", 60f),
            "creditsScreen", Credits(canvas, menu, musicSource), "levelSelectorMenu", LevelSelector(canvas, menu));

        // The intro enables the main menu after one second of play; the studio logo starts
        // inactive. Program's start waits for an item to be selected before it reads keys.
        GameObject intro = Obj("Intro", canvas);
        Add<MainMenuEnabler>(intro, "dorbetorLogo", Obj("Studio Logo", intro, false));
        Add<ClipEvent>(intro, "length", 1f, "method", "EnableMainMenu");
        // New Game becomes the event system's first selection.
        Engine.Set(UnityEngine.Object.FindObjectOfType<EventSystem>(), "firstSelectedGameObject", newGame.gameObject);
    }

    private static InfoLabels InfoLabels(GameObject canvas)
    {
        GameObject labels = Obj("Info Labels", canvas);
        // All five labels start inactive.
        return Add<InfoLabels>(labels, "selectLabel", Obj("Select", labels, false), "backLabel", Obj("Back", labels, false),
            "optionsLabel", Obj("Options", labels, false), "controlsLabel", Obj("Controls", labels, false), "assistModeLabel", Obj("Assist Mode", labels, false));
    }

    private static CreditsScreen Credits(GameObject canvas, MainMenu menu, AudioSource menuMusic)
    {
        // The credits screen starts inactive. It gets the main menu's music source along with its
        // own source, and a fade speed of 2.
        GameObject credits = Obj("Credits Screen", canvas, false);
        credits.AddComponent<Animator>();
        Text("Thanks", credits, "CREDITS");
        return Add<CreditsScreen>(credits, "mainMenu", menu, "DORBETORLogo", Add<TextMeshProUGUI>(Obj("Studio", credits), "m_text", "Studio"),
            "creditsAudioSource", Obj("Credits Music", credits).AddComponent<AudioSource>(), "menuAudioSource", menuMusic,
            "blackScreen", Obj("Black Screen", credits).AddComponent<SpriteRenderer>(), "fadeSpeed", 2f);
    }

    private static LevelSelectorMenu LevelSelector(GameObject canvas, MainMenu menu)
    {
        GameObject selector = Obj("Level Selector", canvas, false);
        GameObject pivot = Obj("Pivot", selector);
        // The three level buttons show their scene names as plain text. They get no Translator.
        foreach (string level in new[] { "level_01", "level_02", "level_03" })
        {
            GameObject button = Obj(level, pivot);
            Add<TextMeshProUGUI>(button, "m_text", level);
            button.AddComponent<Button>();
            Add<LevelSelectionButton>(button, "mainMenu", menu, "startingKeyObjects", new StartingKeyObjects());
        }
        // level_01, the pivot's first child, is the element selected first.
        Add<FirstElementSelector>(selector, "firstElement", pivot.transform.GetChild(0).gameObject);
        return Add<LevelSelectorMenu>(selector, "pivot", pivot.transform, "distanceBetweenButtons", 1f, "selectionSpeed", 10f, "mainMenu", menu);
    }

    private static GameObject OptionsMenu(GameObject canvas, AbstractMainMenu menu, InfoLabels infoLabels)
    {
        GameObject options = Obj("Options Menu", canvas, false);
        // The children below are added in order, so child 0 is the Master Volume slider, which
        // FirstElementSelector picks. Rows run from y 0 down to -8.
        options.AddComponent<ResolutionController>();
        OptionsMenu optionsMenu = options.AddComponent<OptionsMenu>();
        Slider<VolumeSlider>(options, "Master Volume", "OPTIONS_MASTER", 0, AudioVolumeType.Master);
        Slider<VolumeSlider>(options, "Music Volume", "OPTIONS_MUSIC", -1, AudioVolumeType.Music);
        Slider<VolumeSlider>(options, "Effects Volume", "OPTIONS_SFX", -2, AudioVolumeType.Sfx);
        Items<LanguageSelector>(options, "Language", -3, true, ("LANGUAGE_ENGLISH", "English"), ("LANGUAGE_SPANISH", "Spanish"));
        Items<DietSelector>(options, "Diet", -4, true, ("DIET_ONIGIRI", "Onigiri"), ("DIET_HAMBURGER", "Hamburger"));
        // Resolution has a single untranslated item. With translate false, its Translator gets
        // setOnlyFont set to true.
        Items<ResolutionSelector>(options, "Resolution", -5, false, ("1920 x 1080", "1920 x 1080"));
        Toggle<FullScreeenToggle>(options, "Full Screen", "OPTIONS_FULLSCREEN", -6);
        Toggle<VsyncToggle>(options, "Vertical Sync", "OPTIONS_VSYNC", -7);
        Toggle<VibrationToggle>(options, "Vibration", "OPTIONS_VIBRATION", -8);
        Add<FirstElementSelector>(options, "firstElement", options.transform.GetChild(0).gameObject);
        // The controls and assist submenus are built here, on the canvas next to the options menu.
        Fields(optionsMenu, "mainMenu", menu, "saveGameManager", UnityEngine.Object.FindObjectOfType<SaveGameManager>(),
            "controlsMenu", ControlsMenu(canvas, optionsMenu, infoLabels), "assistMenu", AssistMenu(canvas, optionsMenu, infoLabels), "controlsLabels", new GameObject[0]);
        return options;
    }

    private static void Slider<T>(GameObject parent, string name, string key, float y, AudioVolumeType type) where T : Component
    {
        GameObject go = Text(name, parent, key, y);
        // The slider runs from its minimum up to 10 in whole steps. Its value text starts at "0".
        Add<Slider>(go, "m_MaxValue", 10f, "m_WholeNumbers", true);
        go.AddComponent<OnSelectMakeSound>();
        Add<T>(go, "type", type, "previewText", Add<TextMeshProUGUI>(Obj("Value", go), "m_text", "0"));
    }

    private static void Items<T>(GameObject parent, string name, float y, bool translate, params (string text, string value)[] items) where T : AbstractCustomSelector
    {
        GameObject go = Obj(name, parent).At(0, y);
        // The selector needs at least one item, because items[0] supplies the starting text.
        Add<TextMeshProUGUI>(go, "m_text", items[0].text);
        Add<Translator>(go, "setOnlyFont", !translate);
        go.AddComponent<OnSelectMakeSound>();
        List<AbstractCustomSelector.TextValue> list = new List<AbstractCustomSelector.TextValue>();
        foreach (var (text, value) in items) list.Add(new AbstractCustomSelector.TextValue { text = text, value = value });
        // Every (text, value) pair becomes a TextValue, in the order given.
        Add<T>(go, "items", list, "translateText", translate);
    }

    private static T Toggle<T>(GameObject parent, string name, string key, float y) where T : UIToggle
    {
        GameObject go = Text(name, parent, key, y);
        go.AddComponent<UnityEngine.UI.Toggle>();
        go.AddComponent<OnSelectMakeSound>();
        // The toggle's on/off text starts as "Off". T is returned so callers can set further
        // fields.
        return Add<T>(go, "onOffText", Add<TextMeshProUGUI>(Obj("On Off", go), "m_text", "Off"));
    }

    private static ControlsMenu ControlsMenu(GameObject canvas, OptionsMenu options, InfoLabels infoLabels)
    {
        GameObject controls = Obj("Controls Menu", canvas, false);
        GameObject keyboard = Obj("Keyboard Controls", controls);
        keyboard.AddComponent<Image>();
        Remap(keyboard, "Jump Key", "CONTROLS_JUMP", 0, KeyboardAction.JUMP);
        // Punch and Fire share one remapping row, so both actions are bound together.
        Remap(keyboard, "Punch Key", "CONTROLS_PUNCH", -1, KeyboardAction.PUNCH, KeyboardAction.FIRE);
        // Jump Key is the first child of the keyboard panel and the first element selected.
        Add<FirstElementSelector>(controls, "firstElement", keyboard.transform.GetChild(0).gameObject);
        controls.AddComponent<KeyboardRemappingUpdater>();
        // The gamepad layouts are empty objects; only the keyboard panel holds rows.
        return Add<ControlsMenu>(controls, "optionsMenu", options, "infoLabels", infoLabels, "mainMenu", true,
            "background", Obj("Background", controls), "backLabel", Obj("Back Label", controls).transform, "backLabelAlternativePosition", Obj("Back Label Position", controls).transform,
            "switchControls", Obj("Switch Controls", controls), "xboxControls", Obj("Xbox Controls", controls), "ps4Controls", Obj("PS4 Controls", controls),
            "ps5Controls", Obj("PS5 Controls", controls), "keyboardControls", keyboard);
    }

    private static void Remap(GameObject parent, string name, string key, float y, params KeyboardAction[] actions)
    {
        GameObject go = Text(name, parent, key, y);
        go.AddComponent<Button>();
        Obj("Icon", go).AddComponent<Image>();
        // Each row gets an Icon image child and the list of actions it remaps, with a blinking
        // frequency of 2.
        Add<KeyboardRemappingSelector>(go, "associatedActions", new List<KeyboardAction>(actions), "blinkingFrequency", 2f);
    }

    private static AssistMenu AssistMenu(GameObject canvas, OptionsMenu options, InfoLabels infoLabels)
    {
        GameObject assist = Obj("Assist Menu", canvas, false);
        AssistMenu menu = Add<AssistMenu>(assist, "optionsMenu", options, "infoLabels", infoLabels, "mainMenu", true);
        // Toggles go under the assist object and their popups under the canvas. Child 0 of the
        // assist object therefore stays the Infinite Lives toggle for FirstElementSelector.
        Assisted<InfiniteLivesToggle, InfiniteLivesPopup>(canvas, assist, "Infinite Lives", "ASSIST_INFINITE_LIVES", 0);
        Assisted<AssistedControlsToggle, AssistedControlsPopup>(canvas, assist, "Assisted Controls", "ASSIST_CONTROLS", -1);
        Assisted<AssistedCollisionToggle, AssistedCollisionPopup>(canvas, assist, "Assisted Collision", "ASSIST_COLLISION", -2);
        Add<FirstElementSelector>(assist, "firstElement", assist.transform.GetChild(0).gameObject);
        return menu;
    }

    private static void Assisted<TToggle, TPopup>(GameObject canvas, GameObject assist, string name, string key, float y) where TToggle : PopupToggle where TPopup : TogglePopup
    {
        // The confirmation popup starts inactive, asks the shared ASSIST_CONFIRM question and
        // points back to the assist menu.
        GameObject popup = Obj(name + " Popup", canvas, false);
        Text("Question", popup, "ASSIST_CONFIRM");
        TPopup confirmation = Add<TPopup>(popup, "assistModeMenu", assist, "mainMenu", true);
        TToggle toggle = Toggle<TToggle>(assist, name, key, y);
        Fields(toggle, "confirmationPopup", confirmation, "assistModeMenu", assist);
        // Only the Infinite Lives toggle gets its own text component and new Background and Check
        // Mark images.
        if (toggle is InfiniteLivesToggle)
        {
            Fields(toggle, "mainMenu", true, "infiniteLivesText", toggle.GetComponent<TextMeshProUGUI>(),
                "toggleBackground", Obj("Background", toggle.gameObject).AddComponent<Image>(), "toggleCheckMark", Obj("Check Mark", toggle.gameObject).AddComponent<Image>());
        }
    }

    private static void BuildDemoMenu()
    {
        // The demo menu builds the shared managers and info labels, then a level-name text that
        // starts empty.
        Managers();
        GameObject canvas = Obj("Canvas");
        InfoLabels infoLabels = InfoLabels(canvas);
        GameObject levelName = Obj("Level Name", canvas);
        Add<TextMeshProUGUI>(levelName, "m_text", "");
        levelName.AddComponent<Translator>();
        // The level-name asset maps level_01 to the key MENU_NEW_GAME, a key that is present in
        // Texts.
        Add<DemoLevelName>(levelName, "levelsNames", Asset<LevelsNames>("Levels Names", "scenesLevelsNames", new[] { LevelName("level_01", "MENU_NEW_GAME") }));

        GameObject demo = Obj("Demo Menu", canvas);
        DemoMenu menu = demo.AddComponent<DemoMenu>();
        List<DemoLevelButton> buttons = new List<DemoLevelButton>();
        foreach (string level in new[] { "level_01" })
        {
            GameObject button = Obj(level, demo);
            button.AddComponent<Button>();
            button.AddComponent<Animator>();
            // Because of the trigger, ClipEvent waits until the animator's "appear" bool is true,
            // then calls SetSelectable after 0.5 seconds. This is why the button gets an Animator.
            Add<ClipEvent>(button, "length", 0.5f, "method", "SetSelectable", "trigger", "appear");
            GameObject gameplay = Obj(level + " Gameplay", button, false);
            buttons.Add(Add<DemoLevelButton>(button, "gameplayAnimator", gameplay.AddComponent<Animator>(), "levelName", level));
        }
        // The first-element selector is added disabled, so nothing is selected in the demo menu
        // when it opens.
        Add<FirstElementSelector>(demo, "firstElement", buttons[0].gameObject).enabled = false;
        // The demo menu builds its own options menu, with the demo menu as its main menu, and sets
        // the starting money to 100.
        Fields(menu, "infoLabels", infoLabels, "optionsMenuParent", OptionsMenu(canvas, menu, infoLabels), "levelButtons", buttons,
            "logoAnimator", Obj("Logo", canvas).AddComponent<Animator>(), "menuMusicSource", Obj("Menu Music", canvas).AddComponent<AudioSource>(),
            "exitLabel", Obj("Exit Label", canvas, false), "startingMoney", 100);
    }

    /// <summary>
    /// Creates a SceneLevelName directly and sets its scene and level name by field name.
    /// </summary>
    private static SceneLevelName LevelName(string scene, string name) => Fields(new SceneLevelName(), "sceneName", scene, "levelName", name);
}
