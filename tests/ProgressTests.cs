/*
 * Plays the campaign through scripted GameRun sessions and checks what is kept across runs: a
 * second game.Run call on the same GameRun sees the progress the first one saved. Scores and
 * unlocks are set directly through the LevelComplete and SideLevelComplete calls. They are read
 * back from show snapshots (GameRun.Shows, one entry per show command) and from the results
 * collected by Results. The tests cover best-score keeping, the progress reset from the main and
 * pause menus, and achievement progress.
 */
using System.IO;
using Xunit;
using static Tests.MenuTests;

namespace Tests
{
    // The campaign progress and achievements. A level is finished by `call` on the map, with the level selected.
    public class ProgressTests
    {
        /// <summary>
        /// The score is appended to these prefixes, hence the trailing space; LevelComplete's
        /// True/False result tells whether the completion unlocked a new level.
        /// </summary>
        private const string Complete = "call SaveLoadManager LevelDataManager.LevelComplete ";
        private const string SideComplete = "call SaveLoadManager LevelDataManager.SideLevelComplete ";
        /// <summary>
        /// Returns to the overview and clicks wherever the pointer was last put, which reselects
        /// the level; the newlines let one string carry three commands.
        /// </summary>
        private const string Reselect = "click OverviewButton\npress Mouse0\nwait 0.2";

        [Fact]
        public void CompletedLevelsAreSavedAndShownAfterARestart()
        {
            using var game = new GameRun();
            // Only LevelComplete yields a result here and the side-level call adds none, so the
            // single True is level 1 unlocking level 2.
            Assert.Equal(new[] { "True" }, Results(game.Run(ToCampaign, SelectLevel1, Complete + "500", Reselect,
                "click GoToButton", "wait 0.2", SideComplete + "300")));

            // The pointer at 710.58, 789.42 clicks the Level 1-1 building, and Back returns to
            // level 1; the three snapshots are map, side level and level 1, in that order.
            var shows = GameRun.Shows(game.Run(ToCampaign, "show", "mouse 710.58 789.42", "press Mouse0", "wait 0.2", "show",
                "click BackButton", "wait 0.2", "show"));
            Assert.Contains("object Level2Building", shows[0]);
            Assert.Contains("object Level1-1Building", shows[0]);
            Assert.Contains("LevelNameText: Hidden Grove", shows[1]);
            Assert.Contains("ScoreText: 300", shows[1]);
            Assert.Contains("LevelNameText: Forest Road", shows[2]);
            Assert.Contains("ScoreText: 500", shows[2]);
        }

        [Fact]
        public void OnlyAHigherScoreIsKeptAndLevelCompleteTellsWhetherItUnlockedALevel()
        {
            using var game = new GameRun();
            // Level 1 gets 500, then 300 (500 is kept), then 700 (replaces it); the side level
            // gets 300 then 100 (300 is kept); last, 200 on the level reached with NextButton.
            string output = game.Run(ToCampaign, SelectLevel1, Complete + "500", Complete + "300", Reselect, "show",
                Complete + "700", Reselect, "show", "click GoToButton", "wait 0.2", SideComplete + "300", SideComplete + "100",
                Reselect, "click GoToButton", "wait 0.2", "show", "click BackButton", "wait 0.2", "click NextButton", "wait 0.2",
                Complete + "200", "show");
            var shows = GameRun.Shows(output);
            // Level 1 again unlocks nothing new; level 2 is the last level.
            Assert.Equal(new[] { "True", "False", "False", "False" }, Results(output));
            Assert.Contains("ScoreText: 500", shows[0]);
            Assert.Contains("ScoreText: 700", shows[1]);
            Assert.Contains("ScoreText: 300", shows[2]);
            Assert.Contains("LevelNameText: Mountain Pass", shows[3]);
            Assert.Contains("LockedText: Locked", shows[3]);
        }

        [Fact]
        public void ResetDataInTheMainMenuRestoresTheDefaultProgressAndKeepsSettingsAndAchievements()
        {
            using var game = new GameRun();
            // Progress, an unlocked achievement and a master volume of 0 are all saved before
            // ResetDataButton, so the asserts can tell which of the three the reset clears.
            var shows = GameRun.Shows(game.Run(ToCampaign, SelectLevel1, Complete + "500", "click OverviewButton", "click MainMenuButton",
                "frames 2", "call AchievementManager AchievementManager.Unlock FirstTimePlaying",
                "click SettingsButton", "frames 1", "slide MasterSlider 0", "click SaveButton",
                "click SettingsButton", "frames 1", "click ResetDataButton", "frames 2", "show",
                "click AchievementsButton", "show", "click AchievementCloseButton", "click CampaignButton", "wait 1.2", "show"));
            Assert.StartsWith("scene: MainMenu", shows[0]);
            // No Settings/ entry means the settings panel is not open on the main menu after the
            // reset.
            Assert.DoesNotContain("Settings/", shows[0]);
            Assert.Contains("First time playing: unlocked", shows[1]);
            Assert.Contains("object Level1Building", shows[2]);
            Assert.DoesNotContain("Level2Building", shows[2]);

            // A second run shows that the reset was saved: there is still no level 2 building,
            // level 1's score reads 0, and the slider keeps 0.00.
            string output = game.Run(ToCampaign, "show", SelectLevel1, "show", "click OverviewButton", "click MainMenuButton",
                "frames 2", "click SettingsButton", "frames 1", "call MasterSlider Slider.get_value");
            shows = GameRun.Shows(output);
            Assert.DoesNotContain("Level2Building", shows[0]);
            Assert.Contains("ScoreText: 0", shows[1]);
            Assert.Equal(new[] { "0.00" }, Results(output));
        }

        [Fact]
        public void ResetDataInThePauseMenuGoesToTheMainMenuWithDefaultProgress()
        {
            using var game = new GameRun();
            // PlayButton enters level 1, and Escape brings up the pause menu, whose settings hold
            // the same ResetDataButton.
            var shows = GameRun.Shows(game.Run(ToCampaign, SelectLevel1, Complete + "500", "click PlayButton", "frames 2",
                "press Escape", "frames 2", "click SettingsButton", "frames 1", "click ResetDataButton", "frames 2", "show",
                "click CampaignButton", "wait 1.2", "show"));
            Assert.StartsWith("scene: MainMenu", shows[0]);
            Assert.StartsWith("scene: Campaign", shows[1]);
            Assert.DoesNotContain("Level2Building", shows[1]);
        }

        [Fact]
        public void AchievementProgressAddsUpAcrossRestartsAndUnlocksAtItsGoalWhileUnknownKeysChangeNothing()
        {
            using var game = new GameRun();
            // The trailing space separates the call from the key and amount that follow it.
            const string add = "call AchievementManager AchievementManager.AddAchievementProgress ";
            const string list = ToMenu + "\nclick AchievementsButton\nshow";
            // 9000 + 500 leaves TotalDamage at 9500 of 10000; progress added to FirstTimePlaying
            // does not unlock it, and NoSuchKey is neither unlocked nor written to
            // PlayerPrefs.txt.
            string first = GameRun.Shows(game.Run(add + "TotalDamage 9000", add + "TotalDamage 500", add + "FirstTimePlaying 5",
                "call AchievementManager AchievementManager.Unlock NoSuchKey", add + "NoSuchKey 5", list))[0];
            Assert.Contains("Deal 10000 damage: 9500/10000", first);
            Assert.Contains("First time playing: locked", first);
            Assert.DoesNotContain("NoSuchKey", File.ReadAllText(Path.Combine(game.DataDir, "PlayerPrefs.txt")));

            // After the restart, 9500 + 400 = 9900 is still short of 10000; another 1000 makes
            // 10900, past the goal, and one frame later the list reads unlocked.
            var shows = GameRun.Shows(game.Run(add + "TotalDamage 400", list, add + "TotalDamage 1000", "frames 1", "show"));
            Assert.Contains("Deal 10000 damage: 9900/10000", shows[0]);
            Assert.Contains("Deal 10000 damage: unlocked", shows[1]);
        }
    }
}
