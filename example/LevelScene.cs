/*
 * Builds one playable level scene entirely in code. It sets up the camera, a ground plane with a
 * road from a spawn point at x -14 to an end point at x 14, and two rows of eight tiles for
 * towers. It also adds the managers for waves, pooling, interaction and building, and the full
 * level canvas. Build is the only public entry and calls the private helpers for the defense
 * selection panel, player units, pause menu and end screens, passing them the objects they wire
 * to. The level name picks the wave table and the starting currency.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Example.Kit;
using static Example.LevelAssets;

namespace Example
{
    public static class LevelScene
    {
        /// <summary>
        /// Each inner array is one wave, and each tuple is a group: enemy key, how many to spawn,
        /// and seconds between spawns. Any other name, "Level 1" included, gets the default table.
        /// For example, wave 3 of "Level 2" spawns 10 goblins 0.8 s apart and 2 ogres 3 s apart.
        /// Every table has three waves, which matches the "0/3" wave text that Build sets.
        /// </summary>
        private static (string key, int amount, float gap)[][] Waves(string name) => name switch
        {
            "Level 2" => new[] { new[] { ("Goblin", 8, 1f) }, new[] { ("Goblin", 6, 1f), ("Ogre", 1, 1f) }, new[] { ("Goblin", 10, 0.8f), ("Ogre", 2, 3f) } },
            "Level 1-1" => new[] { new[] { ("Goblin", 6, 1.2f) }, new[] { ("Ogre", 1, 2f), ("Goblin", 6, 1f) }, new[] { ("Goblin", 12, 0.7f), ("Ogre", 1, 1f) } },
            _ => new[] { new[] { ("Goblin", 5, 1.5f) }, new[] { ("Goblin", 8, 1f) }, new[] { ("Goblin", 6, 1f), ("Ogre", 1, 1f) } }
        };

        /// <summary>
        /// Adds a Tweener that animates the object's RectTransform with a quadratic ease-out, a
        /// linear custom curve and a new onCompleteEvent. The caller's fields are applied in a
        /// second Set, after these defaults. The object needs a RectTransform, or objectToAnimate
        /// gets null.
        /// </summary>
        private static Tweener Tween(GameObject go, UIAnimationTypes[] types, float duration, params (string, object)[] fields) =>
            Set(Set(go.AddComponent<Tweener>(), ("objectToAnimate", go.GetComponent<RectTransform>()), ("animationTypes", types), ("easeType", LeanTweenType.easeOutQuad),
                ("duration", duration), ("customEaseCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)), ("onCompleteEvent", new UnityEvent())), fields);

        /// <summary>
        /// Order matters because later components take references made earlier. The interaction
        /// controller exists before BuildManager and the selection panel, and the wave spawner
        /// before SpawnManager and the wave indicator. The HUD, shop and indicator roots exist
        /// before EndUI, which hides or uses them.
        /// </summary>
        public static void Build(string name)
        {
            // Adds the audio, achievement and save managers that every scene starts with; the
            // returned window is not needed here.
            Scenes.Managers();
            // Looks straight down from 30 units up. With orthographic size 12 the view spans 24
            // world units vertically.
            UnityEngine.Camera camera = Camera("Main Camera", new Vector3(0f, 30f, 0f), new Vector3(90f, 0f, 0f)).GetComponent<UnityEngine.Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 12f;
            EventSystem();

            GameObject world = Go("World");
            // The ground is centered at y -0.5 with height 1, so its top face lies at y 0. Its
            // Ground layer is the one UnitManager's ground mask selects.
            GameObject ground = Model("Ground", world, new Vector3(0f, -0.5f, 0f), new Vector3(44f, 1f, 26f), new Color(0.3f, 0.6f, 0.3f));
            ground.layer = Layer("Ground");
            Box(ground, new Vector3(44f, 1f, 26f));
            // The road spans x -15 to 15 and z -1 to 1, so both the spawn point and the end point
            // lie on it.
            GameObject road = Model("Road", world, new Vector3(0f, 0.025f, 0f), new Vector3(30f, 0.05f, 2f), new Color(0.6f, 0.5f, 0.3f));
            road.layer = Layer("Road");
            Box(road, new Vector3(30f, 0.05f, 2f));
            Transform spawn = Go("SpawnPoint", world, new Vector3(-14f, 0f, 0f)).transform;
            Transform end = Go("EndPoint", world, new Vector3(14f, 0f, 0f)).transform;
            GameObject tiles = Go("Tiles", world);
            // One row on each side of the road, at z 2 and z -2, just clear of its edges at z ±1.
            foreach ((string row, float z) in new[] { ("N", 2f), ("S", -2f) })
                for (int i = 0; i < 8; i++)
                {
                    // x = (i - 4) * 1.732 + 0.866. This gives -6.062 for i = 0 and 6.062 for i =
                    // 7, so each row is centered on x 0. The names run N1 to N8 and S1 to S8.
                    GameObject tile = Model("Tile" + row + (i + 1), tiles, new Vector3((i - 4) * 1.732f + 0.866f, 0f, z), new Vector3(1.7f, 1f, 1.7f), new Color(0.5f, 0.5f, 0.5f));
                    tile.layer = Layer("Tile");
                    // The collider is 1.732 wide, the same as the tile spacing, so neighbouring
                    // colliders touch edge to edge while the 1.7-wide models leave a small visible
                    // gap.
                    Box(tile, new Vector3(1.732f, 1f, 1.732f));
                    GameObject marker = Go("PlaceMarker", tile, new Vector3(0f, 0.51f, 0f));
                    marker.AddComponent<SpriteRenderer>().sprite = Sprite("PlaceMarker");
                    // Only tile N5 (i = 4, x 0.866) is a boost tile, with a FireRate multiplier of
                    // 1.5.
                    if (row == "N" && i == 4) Add<BoostTile>(tile, ("StatToBuff", AdjacentTilesBuff.StatToBuff.FireRate), ("multiplier", 1.5f));
                    // Each tile's own child is also named SpawnPoint, the same name as the world
                    // spawn point, so a lookup by bare name matches many objects.
                    Add<PlaceableTile>(tile, ("spawnPoint", Go("SpawnPoint", tile, new Vector3(0f, 0.5f, 0f)).transform));
                }
            tiles.AddComponent<PlaceOption>();

            // Starting currency is 500 for "Level 1", 600 for "Level 2" and 700 for any other
            // name. The life of 20 matches the "20" shown in LifeText.
            Add<PlayerManager>(Go("PlayerManager"), ("startLifeAmount", 20), ("startCurrencyAmount", name == "Level 1" ? 500 : name == "Level 2" ? 600 : 700));
            GameObject spawner = Go("SpawnManager");
            // Turns each tuple table into Wave objects holding WaveGroups, in the same order as
            // the table.
            WaveSpawner waveSpawner = Add<WaveSpawner>(spawner, ("spawnPoint", spawn), ("endPoint", end), ("waves", Waves(name).Select(w =>
                New<Wave>(("waveGroups", w.Select(g => New<WaveGroup>(("enemyKey", g.key), ("amount", g.amount), ("secondsBetweenSpawns", g.gap))))))));
            Add<SpawnManager>(spawner, ("waveSpawner", waveSpawner), ("countdownSeconds", 12f));
            GameObject pooler = Go("ObjectPooler");
            // The same tower dictionary feeds both the pooler's pools and the shop items below.
            Dictionary<string, Kind> towers = Towers();
            Add<ObjectPooler>(pooler, ("Pools", Pools(pooler.transform, towers)));
            Go("UtilityManager", null, typeof(UtilityManager));
            GameObject interaction = Go("PlayerInteractionController");
            // This one controller is handed to BuildManager here and to DefenseSelection in
            // DefenseSelectionUI.
            PlayerInteractionController pic = Add<PlayerInteractionController>(interaction, ("tileLayer", Mask("Tile")), ("towerLayer", Mask("Tower")), ("unitLayer", Mask("Unit")));
            Add<BuildManager>(Go("BuildManager"), ("playerInteractionController", pic));

            GameObject canvas = Canvas("LevelCanvas");
            GameObject hud = Ui("ResourceHUD", canvas);
            // The HUD rests at y 480, and its Move tween below runs between 480 and 700.
            hud.transform.localPosition = new Vector3(0f, 480f, 0f);
            TextMeshProUGUI waveText = Text("WaveText", hud, "0/3");
            // Pops the wave counter from 1.5x scale back to 1x over 0.2 s, with all three scale
            // animations run together.
            Tween(waveText.gameObject, new[] { UIAnimationTypes.Scale, UIAnimationTypes.ScaleX, UIAnimationTypes.ScaleY }, 0.2f,
                ("allAnimationsAtOnce", true), ("startOffsetScale", true), ("startScale", new Vector3(1.5f, 1.5f, 1f)), ("endScale", Vector3.one));
            Add<ResourceHUD>(hud, ("lifeText", Text("LifeText", hud, "20")), ("currencyText", Text("CurrencyText", hud, "0")), ("WaveText", waveText));
            Tween(hud, new[] { UIAnimationTypes.Move }, 0.5f, ("startPos", new Vector3(0f, 480f, 0f)), ("endPos", new Vector3(0f, 700f, 0f)));

            GameObject shop = Ui("Shop", canvas);
            // The shop sits at x 860, and its Move tween runs between 860 and 1200.
            shop.transform.localPosition = new Vector3(860f, 0f, 0f);
            Add<ScrollRect>(shop, ("verticalScrollbar", Ui("Scrollbar", shop, typeof(Scrollbar)).GetComponent<Scrollbar>()));
            Tween(shop, new[] { UIAnimationTypes.Move }, 0.5f, ("startPos", new Vector3(860f, 0f, 0f)), ("endPos", new Vector3(1200f, 0f, 0f)));
            TextMeshProUGUI shopTitle = Text("ShopTitle", shop, "Shop");
            // Makes one shop item per tower key, in TowerKeys order. A key missing from the
            // dictionary throws KeyNotFoundException.
            ShopItem[] items = TowerKeys.Select(k =>
            {
                GameObject item = Button(k + "Item", shop).gameObject;
                Image("Icon", item, towers[k].Base.TowerInfo.TowerImage);
                Text("Cost", item, "");
                return Add<ShopItem>(item, ("towerBase", towers[k].Base), ("defenseName", towers[k].Base.TowerInfo.TowerName));
            }).ToArray();
            // Also gives the shop the title text, which serves as the display for the selected
            // defense.
            Add<Shop>(shop, ("selectedDefenseText", shopTitle), ("shopItems", items), ("valueDecreasePercentage", 0.5f));

            DefenseSelectionUI(canvas, pic);
            Units();

            GameObject indicators = Ui("WaveIndicators", canvas);
            GameObject tutorial = Ui("Tutorial", canvas);
            // The first tutorial part fades in from 0 to 1 whenever it is enabled. It is also
            // given to WaveIndicator as its tutorial info.
            GameObject part1 = Off(Ui("TutorialPart1", tutorial));
            Text("TutorialText1", part1, "Click the skull to call the next wave early and earn a bonus.");
            Tween(part1, new[] { UIAnimationTypes.Fade }, 0.5f, ("showOnEnable", true), ("startOffsetFade", true), ("startFade", 0f), ("endFade", 1f));
            GameObject part2 = Off(Ui("TutorialPart2", tutorial));
            Text("TutorialText2", part2, "Enemies are coming! Build towers beside the road to stop them.");
            Add<TutorialInfo>(tutorial, ("tutorialParts", new[] { part1, part2 }));
            // The CanvasGroup is needed by the fade tween. When its blocksRaycasts is off,
            // Runner's click passes through the skull.
            GameObject skullIndicator = Ui("WaveIndicator", indicators, typeof(CanvasGroup));
            GameObject skull = Image("Skull", skullIndicator).gameObject;
            Tween(skullIndicator, new[] { UIAnimationTypes.Fade }, 0.5f, ("startOffsetFade", true), ("startFade", 0f), ("endFade", 1f));
            Tween(skullIndicator, new[] { UIAnimationTypes.Scale }, 0.3f, ("startOffsetScale", true), ("startScale", new Vector3(0.5f, 0.5f, 1f)), ("endScale", Vector3.one));
            // The countdown text shows when 10 seconds are left, and SpawnManager's countdown is
            // 12 seconds.
            Add<WaveIndicator>(skullIndicator, ("playerCamera", camera), ("playerUITransform", canvas.transform), ("skullIcon", skull.transform),
                ("time", Text("CountdownText", skullIndicator, "")), ("showTime", 10), ("waveSpawner", waveSpawner), ("spawnPointTransform", spawn),
                ("skullOuterglow", Off(Image("SkullOuterGlow", skull).gameObject)), ("skullEyesGlow", Off(Image("SkullEyesGlow", skull).gameObject)), ("tutorialInfo", part1));

            Button speed = Button("SpeedButton", canvas);
            // The label starts at "1x", and maxSpeed 3 is the top step for ChangeSpeed.
            SpeedUp speedUp = Add<SpeedUp>(speed.gameObject, ("arrowText", Text("SpeedText", speed.gameObject, "1x")), ("maxSpeed", 3));
            Kit.On(speed.onClick, speedUp.ChangeSpeed);

            GameObject villain = Go("EvilCharacter", null, new Vector3(-17f, 0f, 6f), typeof(EvilCharacterAnimations));
            Animator va = Model("Villain", villain, Vector3.zero, new Vector3(1f, 2f, 1f), Color.black).AddComponent<Animator>();
            va.AddState("Idle", 2f, true);
            // Each animation state has a trigger of the same name. Only NextWave returns to Idle,
            // after 1.5 s, while Lose and Win have no follow-up state.
            foreach ((string trigger, float length) in new[] { ("NextWave", 1.5f), ("Lose", 2f), ("Win", 2f) })
            {
                va.AddState(trigger, length, false, trigger == "NextWave" ? "Idle" : null);
                va.AddTrigger(trigger, trigger);
            }
            va.DefaultState = "Idle";

            PauseUI(canvas);
            EndUI(canvas, indicators, hud, shop);

            // The start fade is created last of the canvas children, after all other level UI. It
            // goes from 1 to 0 over 1 s, after a 0.5 s delay.
            GameObject fade = Image("StartFade", canvas).gameObject;
            Add<Fade>(fade, ("startFade", 1f), ("endFade", 0f), ("duration", 1f), ("delay", 0.5f));
        }

        /// <summary>
        /// Builds the panel shown for a selected defense: name, description and image, three
        /// upgrade paths, target type arrows and a sell button. The DefenseSelection component
        /// starts disabled.
        /// </summary>
        private static void DefenseSelectionUI(GameObject canvas, PlayerInteractionController pic)
        {
            GameObject root = Ui("DefenseSelection", canvas);
            GameObject panel = Off(Ui("SelectionPanel", root));
            DefenseSelection selection = Add<DefenseSelection>(root, ("selectionPanel", panel), ("defenseNameText", Text("DefenseName", panel, "")),
                ("defenseDescriptionText", Text("DefenseDescription", panel, "")), ("defenseImage", Image("DefenseImage", panel)), ("playerInteractionController", pic));
            selection.enabled = false;
            GameObject hud = Ui("UpgradeHud", panel);
            UpgradePathBlock[] blocks = Enumerable.Range(1, 3).Select(i =>
            {
                GameObject path = Ui("UpgradePath" + i, hud, typeof(CanvasGroup));
                GameObject costObj = Ui("UpgradeCost" + i, path);
                TextMeshProUGUI cost = Text("UpgradeCostText" + i, costObj, "");
                // Button i calls UpgradePath with its own path number, 1 to 3. That is the same
                // 1-based value stored in pathIndex.
                int index = i;
                Button buy = Button("UpgradeButton" + i, path, () => selection.UpgradePath(index));
                Add<ShopUpgradeItem>(path, ("nextUpgradeButton", buy), ("canvasGroup", path.GetComponent<CanvasGroup>()), ("defenseCostText", cost), ("pathIndex", i));
                // Each block has three checkboxes, named Checkbox{path}_{n}. They share the cost
                // text with the ShopUpgradeItem of the same path.
                return New<UpgradePathBlock>(("lockObject", Off(Image("Lock" + i, path).gameObject)), ("previousUpgradeText", Text("PreviousUpgradeText" + i, path, "")),
                    ("previousUpgradeImage", Image("PreviousUpgradeImage" + i, path)), ("nextUpgradeText", Text("NextUpgradeText" + i, path, "")),
                    ("nextUpgradeImage", Image("NextUpgradeImage" + i, path)), ("upgradeCostText", cost), ("nextUpgradeCostObj", costObj),
                    ("checkboxes", Enumerable.Range(1, 3).Select(c => Off(Image("Checkbox" + i + "_" + c, path).gameObject).GetComponent<Image>())));
            }).ToArray();
            // blocks[0] to blocks[2] become path1 to path3.
            Add<UpgradeHud>(hud, ("noUpgradeSprite", Sprite("NoUpgrade")), ("maxUpgradeSprite", Sprite("MaxUpgrade")), ("path1", blocks[0]), ("path2", blocks[1]), ("path3", blocks[2]));
            GameObject target = Ui("TargetTypeSelection", panel);
            TargetTypeSelection targets = Add<TargetTypeSelection>(target, ("targetTypeText", Text("TargetTypeText", target, "")));
            // The arrow buttons are filled in after the component exists, because their click
            // actions are methods of that component.
            Set(targets, ("previousButton", Button("PreviousTargetButton", target, targets.PreviousTargetType, "<").gameObject),
                ("nextButton", Button("NextTargetButton", target, targets.NextTargetType, ">").gameObject));
            Button("SellButton", panel, selection.SellDefense, "Sell");
        }

        /// <summary>
        /// Builds the player's two movable units, Knight and Bard, plus UnitManager and its
        /// drag-box canvas. Each tuple holds name, position, movement speed and range. The speed
        /// goes both to the NavMeshAgent and to the unit's stats asset.
        /// </summary>
        private static void Units()
        {
            GameObject manager = Go("UnitManager");
            GameObject units = Go("Units");
            GameObject[] all = new[] { ("Knight", new Vector3(-4f, 0f, 5f), 4f, 2f), ("Bard", new Vector3(0.866f, 0f, 4.5f), 3.5f, 3f) }.Select(u =>
            {
                GameObject unit = Go(u.Item1, units, u.Item2);
                unit.layer = Layer("Unit");
                // The collider is lifted by half its height, so it spans y 0 to 1 above the unit's
                // origin.
                Box(unit, new Vector3(0.8f, 1f, 0.8f)).center = new Vector3(0f, 0.5f, 0f);
                Model("Body", unit, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), Color.blue).AddComponent<Animator>().DefaultState = null;
                // The outline is added disabled, so units start without one.
                unit.AddComponent<Outline>().enabled = false;
                unit.AddComponent<UnitSelectionHandler>();
                unit.AddComponent<NavMeshAgent>().speed = u.Item3;
                // Each unit gets its own UnitBase asset, keyed by its name, with base damage 5 and
                // fire rate 1.
                Add<UnitStats>(unit, ("unit", Asset<UnitBase>(u.Item1, ("prefabKey", u.Item1), ("movementSpeed", u.Item3), ("baseDamage", 5), ("firerate", 1f), ("range", u.Item4))));
                Add<UnitMovement>(unit, ("movementLoopIndicatorKey", "MoveLoopIndicator"));
                // The Bard gets BuffUnit instead of Unit. It buffs FireRate by 0.5 on tiles in the
                // Tile mask and shows a decal ring rotated 90° to lie flat.
                if (u.Item1 == "Bard")
                {
                    GameObject ring = Go("BuffRing", unit, new Vector3(0f, 0.05f, 0f));
                    ring.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
                    ring.AddComponent<DecalProjector>().fadeFactor = 0.8f;
                    Add<BuffUnit>(unit, ("placeableTilesLayer", Mask("Tile")), ("statToBuff", AdjacentTilesBuff.StatToBuff.FireRate), ("statBuffAmount", 0.5f), ("buffRing", ring));
                }
                else unit.AddComponent<Unit>();
                return unit;
            }).ToArray();
            // allUnits is in creation order: Knight, then Bard.
            Add<UnitManager>(manager, ("groundLayerMask", Mask("Ground")), ("towerLayerMask", Mask("Tower")), ("allUnits", all),
                ("moveIndicationKey", "MoveIndicator"), ("moveLoopIndicationKey", "MoveLoopIndicator"));
            GameObject drag = Canvas("DragCanvas");
            Add<UnitDrag>(manager, ("boxVisual", Image("DragBox", drag).GetComponent<RectTransform>()));
        }

        /// <summary>
        /// Builds the pause menu: a hidden pause panel with resume, restart, main menu and settings
        /// buttons, and a hidden settings panel that uses the shared settings controls.
        /// </summary>
        private static void PauseUI(GameObject canvas)
        {
            GameObject root = Ui("PauseMenu", canvas);
            SceneLoader loader = Add<SceneLoader>(root);
            GameObject panel = Off(Ui("PausePanel", root));
            GameObject settings = Off(Ui("PauseSettings", root));
            PauseMenu pause = Add<PauseMenu>(root, ("pausePanel", panel), ("settingsMenu", settings));
            Text("PausedText", panel, "Paused");
            Button("ResumeButton", panel, pause.Resume, "Resume");
            Button("RestartButton", panel, loader.Reload, "Restart");
            Button("PauseMainMenuButton", panel, () => loader.LoadSceneByName("MainMenu"), "Main menu");
            // The settings button has no action of its own. Two listeners then hide the pause
            // panel and show the settings panel, in that order.
            Button b = Button("SettingsButton", panel, null, "Settings");
            Kit.On(b.onClick, () => panel.SetActive(false));
            Kit.On(b.onClick, () => settings.SetActive(true));

            SettingsMenu menu = Add<SettingsMenu>(settings, ("pauseMenu", panel));
            Scenes.SettingsControls(settings, menu);
            Button("SettingsSaveButton", settings, menu.SaveAudio, "Save");
            Button("SettingsBackButton", settings, menu.Back, "Back");
            Button("ResetDataButton", settings, menu.ResetData, "Reset data");
        }

        /// <summary>
        /// Builds the end-of-level screens and GameStateManager. It gets the HUD, shop and wave
        /// indicator roots so it can act on them when the game ends. The exit panel and
        /// LevelScoreManager are built here too.
        /// </summary>
        private static void EndUI(GameObject canvas, GameObject indicators, GameObject hud, GameObject shop)
        {
            GameObject root = Ui("GameDoneUI", canvas);
            SceneLoader loader = Add<SceneLoader>(root);
            GameObject completed = Off(Ui("GameCompletedUI", root));
            Image("CompletedBanner", completed);
            Text("CompletedText", completed, "Level completed!");
            GameObject newLevel = Off(Text("NewLevelText", completed, "New level unlocked!").gameObject);
            GameObject board = Off(Ui("LeaderboardPanel", completed));
            // The leaderboard has five name and score rows. Its keys map level numbers 1, 2 and
            // 1.1 to board keys. 1.1 matches the LevelNumber that Campaign computes for main level
            // 1, side level 1.
            Leaderboard leaderboard = Add<Leaderboard>(board, ("names", Enumerable.Range(1, 5).Select(i => Text("LeaderName" + i, board, "-"))),
                ("scores", Enumerable.Range(1, 5).Select(i => Text("LeaderScore" + i, board, "0"))),
                ("leaderboardKeys", new[] { (1f, "level1"), (2f, "level2"), (1.1f, "level1-1") }.Select(k => New<LeaderboardKey>(("levelNumber", k.Item1), ("leaderboardKey", k.Item2)))));
            GameObject over = Off(Ui("GameOverUI", root));
            Text("GameOverText", over, "Game over");
            // A new UnityEvent is given as submitScoreEvent, so the listener added next has an
            // event to attach to.
            GameStateManager gsm = Add<GameStateManager>(Go("GameStateManager"), ("GameDoneUI", root), ("GameCompletedUI", completed), ("GameOverUI", over),
                ("totalScoreText", Text("TotalScoreText", completed, "Total Score: 0")), ("healthText", Text("HealthText", completed, "")),
                ("currencyText", Text("CurrencyText", completed, "")), ("newLevelText", newLevel), ("leaderboard", board),
                ("leaderboardScoreText", Text("LeaderboardScoreText", board, "")), ("leaderboardInputName", Input("LeaderboardNameInput", board)),
                ("submitScoreEvent", new UnityEvent<string, int>()), ("resourceUI", hud), ("shopUI", shop), ("waveIndicatorsUI", indicators));
            Kit.On(gsm.submitScoreEvent, leaderboard.SetLeaderboardEntry);
            // The submit button is assigned after the component exists, because the button's
            // action is gsm.SubmitScore.
            Set(gsm, "leaderboardSubmitBtn", Button("SubmitScoreButton", board, gsm.SubmitScore, "Submit").gameObject);
            Button("CloseLeaderboardButton", board, gsm.SwitchLeaderboard, "Close");
            Button("LeaderboardButton", completed, gsm.SwitchLeaderboard, "Leaderboard");
            Button("ContinueButton", completed, () => loader.LoadSceneByName("Campaign"), "Continue");
            Button("RetryButton", over, loader.Reload, "Retry");
            Button("GameOverMenuButton", over, () => loader.LoadSceneByName("MainMenu"), "Main menu");

            // The exit panel is a direct child of the canvas, not of GameDoneUI, and starts
            // hidden.
            GameObject exit = Off(Ui("ExitPanel", canvas));
            Add<LevelScoreManager>(Go("LevelScoreManager"), ("levelStatusText", Text("LevelStatusText", exit, "")), ("scoreText", Text("ScoreText", exit, "")), ("exitPanel", exit));
            Button("ExitToCampaignButton", exit, () => loader.LoadSceneByName("Campaign"), "Campaign");
        }
    }
}
