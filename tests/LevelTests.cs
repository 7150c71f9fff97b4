/*
 * End-to-end checks of Level 1 and the screens around it: each test drives a GameRun with scripted
 * clicks, pointer moves, waits and `show` dumps, then reads values back out of the dumped text.
 * Cmds flattens strings and string arrays into one command list, Place drops a shop tower on a
 * screen pixel, Select clicks a map building, and Level1 goes from the splash screen into Level 1
 * before appending its own steps. Text matches "/NAME: " anywhere in a text line, so a name shared
 * by two objects, such as CurrencyText, is given with its parent to pick the HUD or the completed
 * screen. Several tests call Run more than once on one GameRun, so each later run starts from what
 * the earlier one saved.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Splash click, campaign button and the waits each screen needs before it takes input;
        /// Level1 and the restart runs all begin with these steps.
        /// </summary>
        private static readonly string[] Campaign = { "wait 1", "click SplashButton", "wait 4", "click CampaignButton", "wait 2" };
        /// <summary>
        /// Each click moves one step along the cycle 1x, 2x, 3x, 1x that the speed test prints, so
        /// these two clicks leave the game at 3x.
        /// </summary>
        private static readonly string[] Fast = { "click SpeedButton", "click SpeedButton" };
        // Tiles N4, N6 and S4 beside the road: these three towers kill every enemy of Level 1.
        private static readonly string[] Towers = Cmds("wait 2", Place("ShootingTowerItem", 921, 630), Place("SpawningTowerItem", 1077, 630), Place("PulsingTowerItem", 921, 450));

        /// <summary>
        /// Each part must be a string or a string array; anything else fails the cast to string.
        /// Arrays are flattened one level, so Cmds("a", new[] { "b", "c" }) gives a, b, c, and a
        /// nested Cmds result is already flat.
        /// </summary>
        private static string[] Cmds(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
        private static string[] Place(string item, int x, int y) => new[] { "click " + item, $"mouse {x} {y}", "frames 2", "press Mouse0", "frames 2" };
        /// <summary>
        /// Same pointer move and click as Place but with no shop item, and it ends with a
        /// one-second wait instead of two frames.
        /// </summary>
        private static string[] Select(int x, int y) => new[] { $"mouse {x} {y}", "frames 2", "press Mouse0", "wait 1" };
        /// <summary>
        /// (710, 540) is Level 1's building on the map, the one whose ScoreText later reads 2060;
        /// the waits in THEN count from 0.1 s after PlayButton.
        /// </summary>
        private static string[] Level1(params object[] then) => Cmds(Campaign, Select(710, 540), "click PlayButton", "wait 0.1", Cmds(then));

        // The text of the first shown text object whose path ends with NAME, or null when none is shown.
        private static string Text(string show, string name) => show.Split('\n').Select(l => l.TrimEnd('\r'))
            .Where(l => l.StartsWith("text ") && l.Contains("/" + name + ": ")).Select(l => l[(l.IndexOf("/" + name + ": ") + name.Length + 3)..]).FirstOrDefault();

        /// <summary>
        /// Counts lines, not occurrences: a line holding PART twice still counts once.
        /// </summary>
        private static int Count(string show, string part) => show.Split('\n').Count(l => l.Contains(part));

        /// <summary>
        /// The first run only wins Level 1 and saves; the second is a new process on the same data
        /// folder. Its shows are: 0 the map, 1 Level 1 selected, 2 Level 1-1's completed screen, 3
        /// the map with 1-1 selected, 4 back on Level 1 after BackButton.
        /// </summary>
        [Fact]
        public void CompletingLevel1UnlocksLevel2AndSideLevel1_1OnTheMapAfterARestartAndTheSideLevelKeepsItsOwnScore()
        {
            using var game = new GameRun();
            game.Run(Level1(Towers, Fast, "wait 30"));
            var shows = GameRun.Shows(game.Run(Cmds(Campaign, "show", Select(710, 540), "show", "click GoToButton", "wait 1", "click PlayButton", "wait 2",
                Place("ShootingTowerItem", 921, 630), Place("SpawningTowerItem", 1077, 630), Place("PulsingTowerItem", 921, 450), Place("MeleeTowerItem", 1077, 450),
                Fast, "wait 60", "show", "click ContinueButton", "wait 1", Select(710, 789), "show", "click BackButton", "wait 1", "show")));
            Assert.Contains("object Level2Building", shows[0]);
            Assert.Contains("object Level1-1Building", shows[0]);
            Assert.Equal("2060", Text(shows[1], "ScoreText"));
            Assert.StartsWith("scene: Level 1-1", shows[2]);
            // The completed screen prefixes its total; stripping the prefix leaves the bare number
            // the map's ScoreText shows for 1-1.
            string score = Text(shows[2], "TotalScoreText").Replace("Total Score: ", "");
            Assert.NotEqual("0", score);
            Assert.Equal("1-1", Text(shows[3], "LevelNumberText"));
            Assert.Equal(score, Text(shows[3], "ScoreText"));
            // Level 1 keeps its own best of 2060 after 1-1 is won.
            Assert.Equal("2060", Text(shows[4], "ScoreText"));
        }

        /// <summary>
        /// Shows: 0 at 3.6 s, 1 one frame after the early call, 2 after one more second at 1x, 3
        /// four seconds later at 3x, 4 eight seconds after that.
        /// </summary>
        [Fact]
        public void WavesCountDownSpawnWalkPayRewardsAndCostLivesWhileTheHudVillainAndTutorialFollow()
        {
            using var game = new GameRun();
            string output = game.Run(Level1("wait 3.5", "show", "call Villain Animator.get_CurrentState", Place("ShootingTowerItem", 921, 630),
                "click WaveIndicator", "frames 1", "show", "call Villain Animator.get_CurrentState", "wait 1", "show", Fast, "wait 4", "show", "wait 8", "show"));
            var shows = GameRun.Shows(output);
            Assert.Equal("9", Text(shows[0], "CountdownText"));
            Assert.Equal("0/3", Text(shows[0], "WaveText"));
            Assert.NotNull(Text(shows[0], "TutorialText1"));
            Assert.Contains("=> Idle", shows[0]);
            // Early call with about 8.3 of 10 s left: +90 after the 100 paid for the tower.
            Assert.Equal("490", Text(shows[1], "ResourceHUD/CurrencyText"));
            Assert.Equal("1/3", Text(shows[1], "WaveText"));
            Assert.Null(Text(shows[1], "TutorialText1"));
            Assert.NotNull(Text(shows[1], "TutorialText2"));
            Assert.Contains("Goblin(Clone)/Hitbox [Enemy] at (-14.00, 0.40, 0.00)", shows[1]);
            Assert.Contains("=> NextWave", shows[1]);
            // The goblin has moved 2.50 along x during the one-second wait at normal speed.
            Assert.Contains("Goblin(Clone)/Hitbox [Enemy] at (-11.50, 0.40, 0.00)", shows[2]);
            // Wave 1 killed: 5 goblins x 10 coins, no life lost; wave 2 leaks six goblins and two die.
            Assert.Equal("540", Text(shows[3], "ResourceHUD/CurrencyText"));
            Assert.Equal("20", Text(shows[3], "LifeText"));
            Assert.DoesNotContain("[Enemy]", shows[3]);
            Assert.Equal("2/3", Text(shows[4], "WaveText"));
            Assert.Equal("14", Text(shows[4], "LifeText"));
            // 540 plus the two wave-2 goblins killed at 10 coins each gives 560.
            Assert.Equal("560", Text(shows[4], "ResourceHUD/CurrencyText"));
        }

        /// <summary>
        /// Shows 0 to 2 are the completed screen 24, 30 and 35 s in at 3x while the total counts
        /// up; 3 and 4 the leaderboard before and after submitting; 5 the achievement list on the
        /// main menu; 6 and 7 the map's leaderboard for Level 1 and then for Level 2.
        /// </summary>
        [Fact]
        public void TheCompletedScreenCountsTheScoreUnlocksAchievementsAndTheLeaderboardTakesAScoreShownOnTheMap()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(Level1(Towers, Fast, "wait 24", "show", "wait 6", "show", "wait 5", "show",
                "click LeaderboardButton", "frames 1", "show", "type LeaderboardNameInput Alice", "click SubmitScoreButton", "frames 1", "show",
                "click CloseLeaderboardButton", "click ContinueButton", "wait 1", "click MainMenuButton", "wait 1", "click AchievementsButton", "frames 2", "show",
                "click AchievementCloseButton", "frames 2", "click CampaignButton", "wait 2", Select(710, 540), "click LeaderboardButton", "frames 1", "show",
                "click CloseLeaderboardButton", "click NextButton", "wait 0.2", "click LeaderboardButton", "frames 1", "show")));
            Assert.Equal("Level completed!", Text(shows[0], "CompletedText"));
            Assert.Equal("New level unlocked!", Text(shows[0], "NewLevelText"));
            Assert.Equal("Health remaining: 20", Text(shows[0], "HealthText"));
            Assert.Equal("Currency remaining: 300", Text(shows[0], "GameCompletedUI/CurrencyText"));
            // The total counts up from 0: 2000 six seconds later, 2060 after five more.
            Assert.Equal("Total Score: 0", Text(shows[0], "TotalScoreText"));
            Assert.Equal("Total Score: 2000", Text(shows[1], "TotalScoreText"));
            Assert.Equal("Total Score: 2060", Text(shows[2], "TotalScoreText"));
            Assert.Equal("Your Score: 2060", Text(shows[3], "LeaderboardScoreText"));
            Assert.Equal("Alice", Text(shows[4], "LeaderName1"));
            Assert.Equal("2060", Text(shows[4], "LeaderScore1"));
            Assert.Equal("Score Added", Text(shows[4], "LeaderboardScoreText"));
            // Submitting removes the submit button from the screen.
            Assert.DoesNotContain("SubmitScoreButton", shows[4]);
            string list = Text(shows[5], "AchievementList");
            Assert.Contains("Finish a level with all hearts: unlocked", list);
            Assert.Contains("Finish a level with 3 hearts: locked", list);
            Assert.StartsWith("scene: Campaign", shows[6]);
            // The map's leaderboard lists the entry submitted from the completed screen.
            Assert.Equal("Alice", Text(shows[6], "LeaderboardPanel/Name1"));
            Assert.Equal("2060", Text(shows[6], "LeaderboardPanel/Score1"));
            // Level 2's board has no entries, so no row keeps Level 1's.
            Assert.Equal("", Text(shows[7], "LeaderboardPanel/Name1"));
            Assert.Equal("", Text(shows[7], "LeaderboardPanel/Score1"));
        }

        /// <summary>
        /// Four SpeedButton clicks from 1x end at 2x; each call prints the label right after its
        /// click. Shows: 0 paused, 1 after RestartButton and 3.5 s, 2 after leaving through the
        /// pause menu.
        /// </summary>
        [Fact]
        public void TheSpeedButtonCyclesEscapePausesAndResumesAndThePauseMenuRestartsAndLeaves()
        {
            using var game = new GameRun();
            string output = game.Run(Level1("click SpeedButton", "call SpeedText TextMeshProUGUI.get_text", "click SpeedButton", "call SpeedText TextMeshProUGUI.get_text",
                "click SpeedButton", "call SpeedText TextMeshProUGUI.get_text", "click SpeedButton", "wait 1.5", "click WaveIndicator", "wait 0.5",
                "press Escape", "frames 2", "show", "call Goblin(Clone) Transform.get_position", "wait 1", "call Goblin(Clone) Transform.get_position",
                "press Escape", "frames 2", "wait 0.5", "call Goblin(Clone) Transform.get_position",
                "press Escape", "frames 2", "click RestartButton", "wait 3.5", "show", "press Escape", "frames 2", "click PauseMainMenuButton", "frames 3", "show"));
            // Only three results, since the fourth click has no call after it; show 0 proves that
            // click lands on 2x again.
            Assert.Contains("=> 2x\n=> 3x\n=> 1x\n", output.Replace("\r", ""));
            var shows = GameRun.Shows(output);
            Assert.Equal("Paused", Text(shows[0], "PausedText"));
            Assert.Equal("2x", Text(shows[0], "SpeedText"));
            // Frozen while paused, then 2.5 units in 0.5 s: the goblin walks 2.5 a second at 2x.
            Assert.Contains("=> (-11.50, 0.00, 0.00)\n=> (-11.50, 0.00, 0.00)\n=> (-8.92, 0.00, 0.00)", shows[0].Replace("\r", ""));
            // RestartButton reloads the level with everything reset: not paused, wave 0, the
            // starting 500 coins, 1x, and the countdown back at 9 after 3.5 s.
            Assert.Null(Text(shows[1], "PausedText"));
            Assert.Equal("0/3", Text(shows[1], "WaveText"));
            Assert.Equal("500", Text(shows[1], "ResourceHUD/CurrencyText"));
            Assert.Equal("1x", Text(shows[1], "SpeedText"));
            Assert.Equal("9", Text(shows[1], "CountdownText"));
            Assert.StartsWith("scene: MainMenu", shows[2]);
        }

        /// <summary>
        /// Reads the start fade, the wave indicator and the HUD positions at fixed times after
        /// Level 1 starts, then again after losing at 3x with no towers.
        /// </summary>
        [Fact]
        public void TheStartFadeClearsAndTheUiTweensPlayEvenWhileTheEndedGameIsPaused()
        {
            using var game = new GameRun();
            // StartFade's alpha goes from 1.00 to 0.50 in 0.9 s and its object is off by 1.9 s;
            // the wave indicator is invisible at first and fully shown at scale 1 a second later,
            // while ResourceHUD sits at y 480 during play.
            string output = game.Run(Level1("call WaveText Transform.get_localScale", "call StartFade CanvasGroup.get_alpha", "wait 0.9", "call StartFade CanvasGroup.get_alpha", "call WaveIndicator CanvasGroup.get_alpha",
                "wait 1", "call StartFade GameObject.get_activeSelf", "wait 1", "call WaveIndicator CanvasGroup.get_alpha", "call WaveIndicator Transform.get_localScale",
                "call ResourceHUD Transform.get_localPosition", Fast, "wait 27", "show", "call WaveText Transform.get_localScale", "call ResourceHUD Transform.get_localPosition", "call Shop Transform.get_localPosition"));
            // The wave number's pulse eases out: half its time in, it is more than three quarters of the way to 1.
            Assert.Contains("=> (1.11, 1.11, 1.00)\n=> 1.00\n=> 0.50\n=> 0.00\n=> False\n=> 1.00\n=> (1.00, 1.00, 1.00)\n=> (0.00, 480.00, 0.00)\n", output.Replace("\r", ""));
            Assert.Equal("Game over", Text(GameRun.Shows(output)[0], "GameOverText"));
            // After game over the pulse has settled at 1, the HUD has moved to y 700 and the shop
            // to x 1200, although the ended game is paused.
            Assert.EndsWith("=> (1.00, 1.00, 1.00)\n=> (0.00, 700.00, 0.00)\n=> (1200.00, 0.00, 0.00)\n", output.Replace("\r", ""));
        }

        /// <summary>
        /// Loads the grid tool scene by build index 6 and calls GridSystem methods directly.
        /// FixGridSystemDB is followed by one more ActivateGenerateGrid before its show, so there
        /// are ten shows: 0 before any call, then one after each step in order.
        /// </summary>
        [Fact]
        public void TheGridToolGeneratesFixesAndClearsTheGridItsFloraAndItsRoad()
        {
            using var game = new GameRun();
            string[] steps = { "ActivateGenerateGrid", "GenerateFlora", "ActivateGenerateGrid", "FixGridSystemDB", "ClearFlora", "GenerateRoad", "GenerateFlora", "ActivateGenerateGrid", "ClearGrid" };
            var shows = GameRun.Shows(game.Run(Cmds("call Splashscreen SceneLoader.LoadSceneByIndex 6", "frames 2", "show",
                steps.SelectMany(s => s == "FixGridSystemDB" ? new[] { "call GridSystem GridSystem." + s, "call GridSystem GridSystem.ActivateGenerateGrid", "show" } : new[] { "call GridSystem GridSystem." + s, "show" }).ToArray())));
            // An empty layer matches every "/Top [" line, so Tiles(i) counts all tiles; a layer
            // name counts only the tiles of that kind.
            int Tiles(int i, string layer = "") => Count(shows[i], "/Top [" + layer);
            int Flora(int i) => Count(shows[i], "[Flora]");
            Assert.StartsWith("scene: Grid Tool", shows[0]);
            Assert.Equal(0, Tiles(0));
            Assert.Equal(256, Tiles(1));
            Assert.True(Tiles(1, "Water") > 0 && Tiles(1, "Tile") > 0 && Tiles(1, "Ground") > 0);
            Assert.Equal(0, Tiles(1, "Road"));
            Assert.True(Flora(2) > 0);
            // Flora grows on grass ([Tile]) tiles only.
            string TileOf(string line) => line[..line.IndexOf("/Top")];
            string[] grass = shows[2].Split('\n').Where(l => l.Contains("/Top [Tile]")).Select(TileOf).ToArray();
            // Every flora line must contain "/Top": otherwise IndexOf gives -1 and the slice
            // throws before the check runs.
            Assert.All(shows[2].Split('\n').Where(l => l.Contains("[Flora]")), l => Assert.Contains(TileOf(l), grass));
            Assert.Equal(256, Tiles(3));
            // Regenerating the grid keeps the flora: the count is the same before and after.
            Assert.Equal(Flora(2), Flora(3));
            Assert.Equal(256, Tiles(4));
            Assert.Equal(0, Flora(5));
            Assert.True(Tiles(6, "Road") > 0);
            Assert.Equal(256, Tiles(6));
            Assert.True(Flora(7) > 0);
            // Regenerating after GenerateRoad keeps the same number of road tiles.
            Assert.Equal(Tiles(6, "Road"), Tiles(8, "Road"));
            // ClearGrid removes every tile.
            Assert.Equal(0, Tiles(9));
        }

        /// <summary>
        /// Shows: 0 at 1.0 s after a click that comes too early, 1 at 11.5 s, 2 at 12.5 s, 3 at 23
        /// s, 4 one frame after an early click on wave 2's skull.
        /// </summary>
        [Fact]
        public void EachWaveStartsWhenItsCountdownEndsOrAtOnceWhenTheShownSkullIsClickedForABonus()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(Level1("wait 0.9", "click WaveIndicator", "frames 1", "show", "wait 10.5", "show", "wait 1", "show",
                "wait 10.5", "show", "click WaveIndicator", "frames 1", "show")));
            // The skull is hidden until 10 s are left: a click then pays nothing and starts nothing.
            Assert.Equal("500", Text(shows[0], "ResourceHUD/CurrencyText"));
            Assert.Equal("0/3", Text(shows[0], "WaveText"));
            Assert.Null(Text(shows[0], "CountdownText"));
            Assert.Equal("0/3", Text(shows[1], "WaveText"));
            Assert.Equal("1", Text(shows[1], "CountdownText"));
            // One second after the countdown read 1, wave 1 is running.
            Assert.Equal("1/3", Text(shows[2], "WaveText"));
            // The next countdown runs from the end of the wave's spawning: 8.5 s of 12 left, shown as 9, pays 90.
            Assert.Equal("9", Text(shows[3], "CountdownText"));
            Assert.Equal("1/3", Text(shows[3], "WaveText"));
            Assert.Equal("2/3", Text(shows[4], "WaveText"));
            Assert.Equal("590", Text(shows[4], "ResourceHUD/CurrencyText"));
            Assert.Contains("Goblin(Clone)/Hitbox [Enemy] at (-14.00, 0.40, 0.00)", shows[4]);
            // Right after an early call the countdown is no longer shown.
            Assert.Null(Text(shows[4], "CountdownText"));
        }

        /// <summary>
        /// No towers and 3x speed, so every enemy reaches the end. Shows: 0 at 13 s, 1 at 23.5 s, 2
        /// at 27 s, 3 ten seconds after game over.
        /// </summary>
        [Fact]
        public void EachEnemyReachingTheEndCostsItsDamageInLivesAndNoLivesLeftIsGameOverNotCompletion()
        {
            using var game = new GameRun();
            string output = game.Run(Level1(Fast, "wait 13", "show", "wait 10.5", "show", "wait 3.5", "show",
                "call PlayerManager PlayerManager.get_LifeAmount", "call Villain Animator.get_CurrentState", "wait 10", "show"));
            var shows = GameRun.Shows(output);
            Assert.Equal("15", Text(shows[0], "LifeText"));
            Assert.Equal("1", Text(shows[1], "LifeText"));
            Assert.Contains("Ogre(Clone)/Hitbox [Enemy]", shows[1]);
            Assert.Equal("0", Text(shows[2], "LifeText"));
            Assert.Equal("Game over", Text(shows[2], "GameOverText"));
            // The manager's lives reach -4 while LifeText stops at 0, and the villain's animator
            // is in its Win state.
            Assert.Contains("=> -4\n=> Win\n", output.Replace("\r", ""));
            Assert.Null(Text(shows[3], "CompletedText"));
            // A lost level writes no level save file into the data folder.
            Assert.False(File.Exists(Path.Combine(game.DataDir, "LevelSaveData.json")));
        }

        /// <summary>
        /// Three runs on one data folder: a winning run, a worse replay, and a look at the map.
        /// </summary>
        [Fact]
        public void TheLevelCompletesOnceAfterTheLastWaveAndAWorseReplayKeepsTheBestScore()
        {
            using var game = new GameRun();
            var first = GameRun.Shows(game.Run(Level1(Towers, Fast, "wait 15", "show", "wait 9", "show", "wait 15", "show")));
            // Between waves 2 and 3 the road is empty but a wave is still to come.
            Assert.Equal("2/3", Text(first[0], "WaveText"));
            Assert.DoesNotContain("[Enemy]", first[0]);
            Assert.Null(Text(first[0], "CompletedText"));
            Assert.Equal("Level completed!", Text(first[1], "CompletedText"));
            Assert.Equal("New level unlocked!", Text(first[2], "NewLevelText"));
            Assert.Equal("Total Score: 2060", Text(first[2], "TotalScoreText"));
            // A melee tower instead of the spawning one lets the ogre through: 15 lives, 190 coins.
            var second = GameRun.Shows(game.Run(Level1("wait 2", Place("ShootingTowerItem", 921, 630), Place("MeleeTowerItem", 1077, 630),
                Place("PulsingTowerItem", 921, 450), Fast, "wait 40", "show")));
            Assert.Equal("Total Score: 1538", Text(second[0], "TotalScoreText"));
            // Level 2 was already unlocked by the first run, so the replay shows no unlock
            // message.
            Assert.Null(Text(second[0], "NewLevelText"));
            var map = GameRun.Shows(game.Run(Cmds(Campaign, Select(710, 540), "show")));
            // The map keeps the first run's 2060, not the replay's 1538.
            Assert.Equal("2060", Text(map[0], "ScoreText"));
        }

        /// <summary>
        /// Shows: 0 two seconds after the settings are opened from the pause menu, 1 after the
        /// level has ended and Escape has been pressed.
        /// </summary>
        [Fact]
        public void EscapeIsIgnoredWhileTheSettingsAreOpenAndOnceTheLevelHasEnded()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(Level1(Towers, "wait 1", "press Escape", "frames 2", "click SettingsButton", "press Escape", "frames 2", "wait 2", "show",
                "click SettingsBackButton", "frames 1", "click ResumeButton", Fast, "wait 30", "press Escape", "frames 2", "show")));
            // Still paused with the settings open: the countdown stays at 9.
            Assert.Contains("PauseSettings/SettingsBackButton", shows[0]);
            // PausedText is not shown while the settings panel is open over the pause menu.
            Assert.Null(Text(shows[0], "PausedText"));
            Assert.Equal("9", Text(shows[0], "CountdownText"));
            Assert.Equal("Level completed!", Text(shows[1], "CompletedText"));
            // Escape after completion leaves the completed screen in place and does not pause.
            Assert.Null(Text(shows[1], "PausedText"));
        }
    }
}
