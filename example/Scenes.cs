/*
 * Registers layer names and every scene builder with Host, and builds the splash screen, main menu
 * and campaign scenes. Managers is the common start of every scene: it creates the audio,
 * achievement and save managers. Audio assets are made once and kept in static fields, so every
 * scene's AudioManager reuses the same mixer, themes and sounds. SettingsControls is shared by the
 * main menu and the level pause menu.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandIn;
using static Example.Kit;

namespace Example
{
    public static class Scenes
    {
        /// <summary>
        /// The array index is the layer number. The null entry at 3 leaves that slot unnamed, and
        /// index 13, "Building", is the layer Campaign gives level buildings.
        /// </summary>
        public static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", "Enemy", "Tile", "Tower", "Unit", "Ground", "Road", "Flora", "Building" };
        /// <summary>
        /// These names are scene names for registration, the level part of ThemeHandler's pairs,
        /// and the keys LevelScene uses to pick waves and currency.
        /// </summary>
        public static readonly string[] LevelNames = { "Level 1", "Level 2", "Level 1-1" };

        public static void Register()
        {
            for (int i = 0; i < Layers.Length; i++) if (Layers[i] != null) Host.SetLayerName(i, Layers[i]);
            // Splashscreen is registered first, and Program loads scene index 0 at start.
            Host.AddScene("Splashscreen", Splashscreen);
            Host.AddScene("MainMenu", MainMenu);
            Host.AddScene("Campaign", Campaign);
            // Each loop iteration has its own level variable, so every registered builder builds
            // its own level.
            foreach (string level in LevelNames) Host.AddScene(level, () => LevelScene.Build(level));
            Host.AddScene("Grid Tool", GridScene.Build);
        }

        public static AudioMixer Mixer;
        public static AudioMixerGroup MusicGroup, SfxGroup;
        private static ThemeBase[] themeBases;
        private static SoundBase[] sounds;
        private static PlaylistBase[] playlists;

        public static readonly string[] Themes = { "MainMenuTheme", "CampaignTheme", "LevelTheme" };
        public static readonly string[] Sfx = { "SplashscreenBackground", "MagicOrbs", "AmuletFadeIn", "Wind", "ShootingTowerFire", "SpawningTowerFire",
            "PulsingTowerFire", "MeleeTowerFire", "SeekingAmmoImpact", "SpawningAmmoImpact", "MeleeAmmoImpact" };

        private static void Assets()
        {
            // Runs only once per process; later scenes reuse the cached assets.
            if (Mixer != null) return;
            Mixer = new AudioMixer { name = "MainMixer" };
            MusicGroup = new AudioMixerGroup(Mixer) { name = "Music" };
            SfxGroup = new AudioMixerGroup(Mixer) { name = "SFX" };
            themeBases = Themes.Select(t => Asset<ThemeBase>(t, ("soundName", t), ("transitionSnapshot", new AudioMixerSnapshot(Mixer) { name = t + "Snapshot" }))).ToArray();
            // The first four sound effects are 2D clips 8 s long, and only the first two loop. The
            // rest are fully spatial 0.5 s clips. The i < 4 test comes first, so loops is never
            // indexed past its four entries.
            bool[] loops = { true, true, false, false };
            sounds = Themes.Select(t => Sound(t, MusicGroup, 0.5f, 0f, true, 120f))
                .Concat(Sfx.Select((s, i) => Sound(s, SfxGroup, 0.8f, i < 4 ? 0f : 1f, i < 4 && loops[i], i < 4 ? 8f : 0.5f))).ToArray();
            // The only playlist is three 0.3 s footstep clips, played fully spatial and without
            // looping.
            playlists = new[] { Asset<PlaylistBase>("Footsteps", ("playlistName", "Footsteps"), ("audioClips", new[] { Clip("Footstep1", 0.3f), Clip("Footstep2", 0.3f), Clip("Footstep3", 0.3f) }),
                ("audioMixerGroup", SfxGroup), ("volume", 0.6f), ("pitch", 1f), ("spatialBlend", 1f), ("loop", false), ("curve", AnimationCurve.Linear(0f, 1f, 1f, 0f))) };
        }

        private static SoundBase Sound(string name, AudioMixerGroup group, float volume, float spatial, bool loop, float length) =>
            Asset<SoundBase>(name, ("soundName", name), ("audioClip", Clip(name, length)), ("audioMixerGroup", group),
                ("volume", volume), ("pitch", 1f), ("spatialBlend", spatial), ("loop", loop));

        /// <summary>
        /// Creates this scene's shared managers and returns the achievement window to show.
        /// </summary>
        public static GameObject Managers()
        {
            Assets();
            GameObject audio = Go("AudioManager");
            Add<AudioManager>(audio, ("audioMixer", Mixer), ("themes", themeBases.Select(t => New<Theme>(("themeBase", t)))),
                ("sounds", sounds), ("playlists", playlists));
            string[] pairScenes = { "MainMenu", "Campaign" };
            // The theme index is capped at 2. MainMenu gets MainMenuTheme, Campaign gets
            // CampaignTheme, and every level gets LevelTheme.
            Add<ThemeHandler>(audio, ("themePairs", pairScenes.Concat(LevelNames)
                .Select((s, i) => New<ThemePair>(("theme", themeBases[System.Math.Min(i, 2)]), ("levelName", s)))));

            GameObject achievements = Go("AchievementManager");
            GameObject window = Ui("AchievementWindow", Canvas("AchievementCanvas", achievements));
            Text("AchievementTitle", window, "Achievements");
            TextMeshProUGUI list = Text("AchievementList", window, "");
            (string key, string title, float goal)[] keys = { ("FirstTimePlaying", "First time playing", 0f), ("3Hearts", "Finish a level with 3 hearts", 0f),
                ("1Heart", "Finish a level with 1 heart", 0f), ("AllHearts", "Finish a level with all hearts", 0f), ("3000Currency", "Finish a level with 3000 coins", 0f),
                ("FullyUpgradedDefense", "Fully upgrade a defense", 0f), ("TotalDamage", "Deal 10000 damage", 10000f) };
            Add<AchievementManager>(achievements, ("achievements", keys.Select(k => New<Achievement>(("key", k.key), ("title", k.title), ("progressGoal", k.goal)))));
            AchievenmentListIngame listIngame = Add<AchievenmentListIngame>(achievements, ("window", window), ("listText", list));
            Button("AchievementCloseButton", window, () => listIngame.CloseWindow(true), "Close");

            GameObject save = Go("SaveLoadManager");
            // The default save data unlocks only the first level, leaves the second locked, and
            // has one side level tied to level 1.
            Add<SaveLoadManager>(save, ("defaultSaveData", New<LevelSaveData>(("lastUnlockedLevel", 0),
                ("levelSaveItems", new[] { New<LevelSaveItem>(("isUnlocked", true)), New<LevelSaveItem>() }),
                ("sidelevelSaveItems", new[] { New<LevelSaveItem>(("sidelevelConnectedToLevel", 1)) }))));
            Add<LevelDataManager>(save);
            // This scene's copy destroys itself when one is kept from an earlier scene, whose window is the one shown.
            return AchievementManager.instance != null ? AchievementManager.instance.transform.Find("AchievementCanvas/AchievementWindow").gameObject : window;
        }

        /// <summary>
        /// Builds audio and graphics tabs, each swapping in its panel, plus the controls inside
        /// them, and then hands every control to the given settings menu. Selecting the graphics
        /// tab calls InitializeResolutions. Each volume slider's listener ignores the new value and
        /// calls ChangeVolume, with volume types MasterVol, MusicVol and SFXVol.
        /// </summary>
        public static void SettingsControls(GameObject settings, SettingsMenu settingsMenu)
        {
            GameObject tabs = Ui("Tabs", settings);
            Image("TabBackground", tabs);
            GameObject audioPanel = Ui("AudioPanel", settings), graphicsPanel = Ui("GraphicsPanel", settings);
            TabGroup tabGroup = Add<TabGroup>(tabs, ("TabButtons", new List<TabButtonUI>()), ("tabIdle", new Color32(200, 200, 200, 255)),
                ("tabHover", new Color32(230, 230, 230, 255)), ("tabActive", Color.white), ("objectsToSwap", new[] { audioPanel, graphicsPanel }));
            foreach (string tab in new[] { "AudioTab", "GraphicsTab" })
            {
                Image image = Image(tab, tabs);
                Text("Label", image.gameObject, tab == "AudioTab" ? "Audio" : "Graphics");
                TabButtonUI button = Add<TabButtonUI>(image.gameObject, ("tabGroup", tabGroup), ("BackgroundImage", image),
                    ("OnTabSelected", new UnityEvent()), ("OnTabDeselected", new UnityEvent()));
                if (tab == "GraphicsTab") On(button.OnTabSelected, settingsMenu.InitializeResolutions);
            }
            Slider[] sliders = new[] { ("MasterSlider", "MasterVol", "Master"), ("MusicSlider", "MusicVol", "Music"), ("SFXSlider", "SFXVol", "Effects") }.Select(s =>
            {
                Slider slider = Slider(s.Item1, audioPanel);
                Text("Label", slider.gameObject, s.Item3);
                VolumeSlider volume = Add<VolumeSlider>(slider.gameObject, ("slider", slider), ("volumeType", s.Item2));
                On(slider.onValueChanged, v => volume.ChangeVolume());
                return slider;
            }).ToArray();
            TMP_Dropdown quality = Dropdown("QualityDropdown", graphicsPanel, "Low", "Medium", "High");
            On(quality.onValueChanged, settingsMenu.SetQuality);
            TMP_Dropdown resolution = Dropdown("ResolutionDropdown", graphicsPanel);
            On(resolution.onValueChanged, settingsMenu.SetResolution);
            Toggle fullscreen = Toggle("FullscreenToggle", graphicsPanel);
            On(fullscreen.onValueChanged, settingsMenu.SetFullscreen);
            Set(settingsMenu, ("tabGroup", tabGroup), ("masterSlider", sliders[0]), ("musicSlider", sliders[1]), ("sfxSlider", sliders[2]),
                ("qualityDropdown", quality), ("resolutionDropdown", resolution), ("fullscreenToggle", fullscreen));
        }

        /// <summary>
        /// Builds the splash screen as a two-state animation: Part1 lasts 4 s and starts the
        /// background, the orbs and the amulet fade. Clicking fires the "Clicked" trigger, and
        /// Part2 stops the sounds, zooms in and ends with GoToMainMenu after 3 s. The part order in
        /// the array matches the fields it fills.
        /// </summary>
        private static void Splashscreen()
        {
            Managers();
            Camera("Main Camera", new Vector3(0f, 1f, -10f), Vector3.zero);
            EventSystem();
            GameObject canvas = Canvas("SplashCanvas");
            GameObject splash = Ui("Splashscreen", canvas, typeof(AudioSource));
            GameObject[] parts = new[] { "MagicOrbLeft", "MagicOrbRight", "Amulet", "GameTitle" }
                .Select(n => { GameObject g = Image(n, splash).gameObject; g.AddComponent<AudioSource>(); return g; }).ToArray();
            SplashscreenAnimEvents events = Add<SplashscreenAnimEvents>(splash, ("magicOrbLeft", parts[0]), ("magicOrbRight", parts[1]),
                ("amulet", parts[2]), ("hexaguardTitle", parts[3]), ("sceneLoader", Add<SceneLoader>(splash)));
            Animator a = Anim(splash, "Part1", ("Part1", 4f), ("Part2", 3f));
            a.AddEvent("Part1", 0f, "StartSplashscreenBackground", 2f);
            a.AddEvent("Part1", 1f, "StartMagicOrbs", 1.5f);
            a.AddEvent("Part1", 2.5f, "StartAmuletFadeIn");
            a.AddTrigger("Clicked", "Part2");
            a.AddEvent("Part2", 0f, "StopMagicOrbs", 0.5f);
            a.AddEvent("Part2", 0.5f, "StartZoomIn");
            a.AddEvent("Part2", 1.5f, "StopSplashscreenBackground", 1f);
            a.AddEvent("Part2", 2f, "EndZoomIn");
            a.AddEvent("Part2", 3f, "GoToMainMenu");
            Button("SplashButton", canvas, events.StartSplashscreenPart2);
        }

        /// <summary>
        /// Builds the main menu from its buttons, settings and credits panels, quit popup, blinking
        /// eyes and color-changing crystal. The achievement window comes from Managers, so a window
        /// kept from an earlier scene is the one the quit handler hides.
        /// </summary>
        private static void MainMenu()
        {
            GameObject achievementWindow = Managers();
            Camera("Main Camera", new Vector3(0f, 1f, -10f), Vector3.zero);
            EventSystem();
            GameObject canvas = Canvas("MainMenuCanvas");
            GameObject menu = Ui("MainMenu", canvas);
            Add<SceneLoader>(menu);
            GameObject settings = Off(Ui("Settings", menu));
            GameObject credits = Off(Ui("Credits", menu));
            MainMenuButtonHandler handler = Add<MainMenuButtonHandler>(menu, ("settingsUI", settings), ("creditsUI", credits));
            Text("Title", menu, "Tower Defence");
            Button("CampaignButton", menu, handler.GoToCampaign, "Campaign");
            Button("SettingsButton", menu, handler.OpenSettings, "Settings");
            Button("AchievementsButton", menu, handler.OpenAchievements, "Achievements");
            Button("CreditsButton", menu, () => handler.ToggleCredits(true), "Credits");

            Text("CreditsText", credits, "Made by the game's team");
            Button("CreditsBackButton", credits, () => handler.ToggleCredits(false), "Back");

            SettingsMenu settingsMenu = Add<SettingsMenu>(settings);
            SettingsControls(settings, settingsMenu);
            Button("SaveButton", settings, settingsMenu.SaveAudio, "Save");
            Button("BackButton", settings, settingsMenu.Back, "Back");
            Button("ResetDataButton", settings, settingsMenu.ResetData, "Reset data");

            GameObject intro = Go("MenuAnimations");
            QuitPopupHandler quit = Add<QuitPopupHandler>(intro, ("achievementsUI", achievementWindow),
                ("settingUI", settings), ("creditUI", credits), ("waitForAnimation", true));
            Button("QuitGameButton", menu, quit.FadeIn, "Quit");
            GameObject popup = Off(Ui("QuitPopup", canvas));
            // The popup is assigned after QuitPopupHandler exists, because its buttons call that
            // handler.
            Set(quit, "quitPopup", popup);
            Button("QuitPopupBackground", popup, quit.FadeOut);
            Text("QuitPopupText", popup, "Do you want to quit?");
            // Both popup buttons fade with a CanvasGroup and a FadeButton, and send FadeInDone at
            // the end of their 0.5 s FadeIn.
            foreach ((string name, UnityAction action) in new (string, UnityAction)[] { ("QuitButton", quit.QuitGame), ("StayButton", quit.FadeOut) })
            {
                Button button = Button(name, popup, action, name == "QuitButton" ? "Quit" : "Stay");
                button.gameObject.AddComponent<CanvasGroup>();
                Add<FadeButton>(button.gameObject);
                Image(name + "Part", button.gameObject).gameObject.AddComponent<FadeButtonPart>();
                Anim(button.gameObject, "FadeIn", ("FadeIn", 0.5f)).AddEvent("FadeIn", 0.5f, "FadeInDone");
            }
            Add<QuitPopupAnimEvents>(popup, ("quitPopupHandler", quit));
            Animator popupAnim = Anim(popup, "FadeIn", ("FadeIn", 0.5f), ("FadeOut", 0.5f));
            popupAnim.AddEvent("FadeIn", 0.5f, "FadedIn");
            popupAnim.AddTrigger("FadeOut", "FadeOut");
            popupAnim.AddEvent("FadeOut", 0.5f, "FadedOut");

            GameObject eyes = Go("Eyes", null, new Vector3(0f, 2f, 5f));
            EyesBlinker[] blinkers = Enumerable.Range(1, 6).Select(i =>
            {
                // Six eye pairs sit at x = i * 1.5 - 5, from -3.5 to 5.5, with their dim lights
                // created off.
                GameObject pair = Go("Eyes" + i, eyes, new Vector3(i * 1.5f - 5f, 0f, 0f));
                foreach (string part in new[] { "LightLeft", "LightRight" }) Off(Go(part, pair)).AddComponent<Light>().intensity = 0.15f;
                Go("ClosedLeft", pair);
                Go("ClosedRight", pair);
                return pair.AddComponent<EyesBlinker>();
            }).ToArray();
            Add<EyeBlinkHandler>(intro, ("eyesBlinkers", blinkers));
            Animator introAnim = Anim(intro, "Intro", ("Intro", 1f));
            // Both events fire at the end of the 1 s intro, with arguments 0 and 1.
            introAnim.AddEvent("Intro", 1f, "AnimationActive", 0);
            introAnim.AddEvent("Intro", 1f, "AbleToBlinkEyes", 1);

            GameObject crystal = Model("Crystal", null, new Vector3(3f, 0f, 2f), Vector3.one, new Color(0.2f, 0.4f, 1f));
            Add<ColorChange>(crystal, ("StartColor", new Color(0.2f, 0.4f, 1f)), ("EndColor", new Color(1f, 0.2f, 0.8f)), ("time", 2f));
        }

        /// <summary>
        /// Builds the campaign map: a state-driven camera with an overview state and one per level,
        /// a building per level, LevelManager and LevelManagerUI, and the overview, level info,
        /// preview and leaderboard panels. The UI references are set last, after every panel and
        /// button exists.
        /// </summary>
        private static void Campaign()
        {
            Managers();
            Camera("Main Camera", new Vector3(0f, 30f, 0f), new Vector3(90f, 0f, 0f));
            EventSystem();
            GameObject camState = Go("StateDrivenCamera", null, typeof(CamSwitcher), typeof(Cinemachine.CinemachineStateDrivenCamera));
            // The state names match the level scene names, plus "Overview".
            Anim(camState, "Overview", new[] { "Overview", "Level 1", "Level 2", "Level 1-1" }.Select(s => (s, 1f)).ToArray());

            GameObject manager = Go("LevelManager");
            SceneLoader loader = Add<SceneLoader>(manager);
            Level[] levels = new[] { (1, 0, "Forest Road", new Vector3(-8f, 0f, 0f), Level.Difficulties.Easy), (2, 0, "Mountain Pass", new Vector3(8f, 0f, 0f), Level.Difficulties.Medium),
                (1, 1, "Hidden Grove", new Vector3(-8f, 0f, 8f), Level.Difficulties.Hard) }.Select(l =>
            {
                // The id is "1", "2" or "1-1". It builds the building name and the preview sprite
                // key.
                string id = l.Item2 == 0 ? l.Item1.ToString() : l.Item1 + "-" + l.Item2;
                GameObject building = Model("Level" + id + "Building", null, l.Item4, new Vector3(4f, 4f, 4f), new Color(0.6f, 0.5f, 0.4f));
                // Layer 13 is "Building" in Layers.
                building.layer = 13;
                Box(building, new Vector3(4f, 4f, 4f));
                Add<OutlineOnHover>(building, ("OutlineMode", Outline.Mode.OutlineAll), ("DefaultOutlineWidth", 2f), ("OnHoverOutlineWidth", 5f),
                    ("DefaultOutlineColor", Color.white), ("OnHoverOutlineColor", Color.yellow), ("OtherOutlines", new GameObject[0]));
                // LevelNumber is main plus side / 10, which gives 1, 2 and 1.1. These are the
                // numbers the leaderboard keys use.
                Add<LevelSelection>(building, ("LevelNumber", l.Item1 + l.Item2 / 10f), ("ActiveLevelIndicator", Off(Go("ActiveLevelIndicator", building, new Vector3(0f, 3f, 0f)))),
                    ("lockedSmokes", new[] { Off(Go("LockedSmoke", building)) }));
                return New<Level>(("mainLevelNumber", l.Item1), ("sideLevelNumber", l.Item2), ("levelName", l.Item3), ("levelBuilding", building), ("difficulty", l.Item5),
                    ("LevelPreviewImage", Sprite("Preview" + id)), ("enemyPreviewImages", new[] { Sprite("Goblin"), Sprite("Ogre") }), ("extraBuildings", new GameObject[0]));
            }).ToArray();
            // The first two entries are main levels, and the rest are side levels.
            LevelManager levelManager = Add<LevelManager>(manager, ("stateDrivenCam", camState), ("beginCutscene", Go("BeginCutscene", null, typeof(UnityEngine.Playables.PlayableDirector))),
                ("mainLevels", levels.Take(2)), ("sideLevels", levels.Skip(2)));
            LevelManagerUI ui = Add<LevelManagerUI>(manager);

            GameObject canvas = Canvas("CampaignCanvas");
            GameObject overview = Ui("OverviewUI", canvas);
            Text("OverviewText", overview, "Choose a level");
            GameObject[] numbers = { Text("LevelNumber1", canvas, "1").gameObject, Text("LevelNumber2", canvas, "2").gameObject };
            Button("MainMenuButton", overview, () => loader.LoadSceneByName("MainMenu"), "Main menu");

            GameObject general = Off(Ui("GeneralPanel", canvas));
            GameObject preview = Off(Ui("LevelPreviewPanel", canvas));
            GameObject board = Off(Ui("LeaderboardPanel", canvas));
            Button("NextButton", general, () => levelManager.ButtonSelection(true), "Next");
            Button("PreviousButton", general, () => levelManager.ButtonSelection(false), "Previous");
            Button("BackButton", general, () => levelManager.SideLevelButtonSelection(false), "Back");
            Button("GoToButton", general, () => levelManager.SideLevelButtonSelection(true), "Go to");
            Button("PlayButton", general, levelManager.LoadScene, "Play");
            Button("PreviewButton", general, ui.SwitchLevelPreview, "Preview");
            Button("LeaderboardButton", general, ui.SwitchLeaderboard, "Leaderboard");
            // Returns from level view to overview, hiding the level panel and showing the overview
            // text and level numbers again.
            Button("OverviewButton", general, () =>
            {
                levelManager.OverviewSelection();
                general.SetActive(false);
                overview.SetActive(true);
                foreach (GameObject n in numbers) n.SetActive(true);
            }, "Overview");
            Button("ClosePreviewButton", preview, ui.SwitchLevelPreview, "Close");
            GameObject enemyList = Ui("EnemyPreviewList", preview);
            for (int i = 1; i <= 3; i++) Image("EnemyPreview" + i, enemyList);
            Button("CloseLeaderboardButton", board, ui.SwitchLeaderboard, "Close");
            Add<Leaderboard>(board, ("names", Enumerable.Range(1, 5).Select(i => Text("Name" + i, board, "-"))),
                ("scores", Enumerable.Range(1, 5).Select(i => Text("Score" + i, board, "0"))),
                ("leaderboardKeys", new[] { (1f, "level1"), (2f, "level2"), (1.1f, "level1-1") }.Select(k => New<LeaderboardKey>(("levelNumber", k.Item1), ("leaderboardKey", k.Item2)))));

            // The transform.Find lookups depend on the button names used above under GeneralPanel.
            // colors holds four entries: green, yellow, orange and red.
            Set(ui, ("stateDrivenCamera", camState), ("generalPanel", general), ("nextBtn", general.transform.Find("NextButton").gameObject),
                ("previousBtn", general.transform.Find("PreviousButton").gameObject), ("lockedText", Text("LockedText", general, "Locked").gameObject),
                ("overviewUI", overview), ("levelNumbers", numbers), ("backBtn", general.transform.Find("BackButton").gameObject),
                ("goToBtn", general.transform.Find("GoToButton").gameObject), ("levelPreviewPanel", preview),
                ("levelNumberText", Text("LevelNumberText", general, "")), ("levelNameText", Text("LevelNameText", general, "")),
                ("difficultyText", Text("DifficultyText", general, "")), ("scoreText", Text("ScoreText", general, "0")),
                ("levelPreviewImage", Image("LevelPreviewImage", preview)), ("enemyPreviewList", enemyList), ("leaderboardUI", board),
                ("colors", new[] { Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red }));
        }
    }
}
