/*
 * Drives the splash screen, main menu, settings, audio, level map, achievements and menu
 * decorations through GameRun, checking the dumped screens and the values printed by `call`.
 * ToMenu, ToCampaign and SelectLevel1 are newline-joined command strings passed as single
 * arguments, which the program still reads line by line. Settings and achievements are checked
 * across separate runs on one data folder, like restarts.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        // From the start to the main menu; a second later its intro has ended and Escape is taken.
        internal const string ToMenu = "click SplashButton\nwait 3.2";
        /// <summary>
        /// Adds the campaign button and a 1.2 s wait for the map to open.
        /// </summary>
        internal const string ToCampaign = ToMenu + "\nclick CampaignButton\nwait 1.2";
        /// <summary>
        /// Clicks Level 1's building straight after moving the pointer, without the frame waits
        /// LevelTests uses.
        /// </summary>
        internal const string SelectLevel1 = "mouse 710.58 540\npress Mouse0\nwait 0.2";

        // The values printed by `call`, in order.
        internal static string[] Results(string output) =>
            output.Split('\n').Where(l => l.StartsWith("=> ")).Select(l => l.Substring(3).Trim()).ToArray();

        /// <summary>
        /// Shows: 0 at start, 1 three seconds in, 2 after the click and 3.2 s.
        /// </summary>
        [Fact]
        public void SplashScreenPlaysItsSoundsAndMovesOnToTheMainMenuWhenClicked()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run("show", "wait 3", "show", "click SplashButton", "wait 3.2", "show"));
            Assert.Contains("sound SplashCanvas/Splashscreen: SplashscreenBackground", shows[0]);
            Assert.Contains(": MagicOrbs", shows[1]);
            Assert.StartsWith("scene: MainMenu", shows[2]);
        }

        /// <summary>
        /// Shows: 0 settings open, 1 after Escape, 2 achievements open, 3 after their close button,
        /// 4 after Escape closes them, 5 credits open, 6 after their back button, 7 the campaign
        /// map, 8 back in the main menu.
        /// </summary>
        [Fact]
        public void MainMenuWindowsOpenAndCloseByButtonAndEscape()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(ToMenu, "wait 1.3",
                "click SettingsButton", "frames 1", "show", "press Escape", "frames 2", "show",
                "click AchievementsButton", "show", "click AchievementCloseButton", "show",
                "click AchievementsButton", "press Escape", "frames 2", "show",
                "click CreditsButton", "show", "click CreditsBackButton", "show",
                "click CampaignButton", "frames 2", "show", "click MainMenuButton", "frames 2", "show"));
            Assert.Contains("button MainMenuCanvas/MainMenu/Settings/SaveButton", shows[0]);
            Assert.DoesNotContain("Settings/", shows[1]);
            Assert.Contains("AchievementList: First time playing: locked", shows[2]);
            Assert.DoesNotContain("AchievementList", shows[3]);
            Assert.DoesNotContain("AchievementList", shows[4]);
            Assert.DoesNotContain("QuitPopup", shows[4]); // the Escape that closes the list must not open the quit popup
            Assert.Contains("Credits/CreditsText", shows[5]);
            Assert.DoesNotContain("Credits/", shows[6]);
            Assert.StartsWith("scene: Campaign", shows[7]);
            Assert.StartsWith("scene: MainMenu", shows[8]);
        }

        [Fact]
        public void EscapeFadesTheQuitPopupInAndOutAndQuitEndsTheProgram()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(ToMenu, "wait 1.3", "press Escape", "frames 1", "show", "wait 0.6", "show",
                "press Escape", "wait 0.6", "show", "press Escape", "wait 0.6", "click QuitButtonPart", "show"));
            // The popup's button is listed as off one frame after Escape and as on 0.6 s later; a
            // second Escape removes the popup and a third brings it back.
            Assert.Contains("button MainMenuCanvas/QuitPopup/QuitPopupBackground (off)", shows[0]);
            Assert.Contains("button MainMenuCanvas/QuitPopup/QuitPopupBackground\n", shows[1]);
            Assert.DoesNotContain("QuitPopup", shows[2]);
            // QuitButtonPart ends the process, so the last show never prints and only three blocks
            // remain.
            Assert.Equal(3, shows.Length);
        }

        /// <summary>
        /// Run one changes the sliders and saves, then picks graphics options without saving again;
        /// run two reads everything back after a restart; run three checks that index 0 was kept.
        /// </summary>
        [Fact]
        public void SettingsAreAppliedSavedAndKeptAfterARestart()
        {
            using var game = new GameRun();
            string output = game.Run(ToMenu, "click SettingsButton", "frames 1", "slide MasterSlider 0", "slide MusicSlider 0.5",
                "click SaveButton", "show", "click SettingsButton", "frames 1", "click GraphicsTab", "show",
                "choose QualityDropdown 2", "toggle FullscreenToggle off", "choose ResolutionDropdown 0",
                "click AudioTab", "click GraphicsTab", "show");
            var shows = GameRun.Shows(output);
            Assert.DoesNotContain("Settings/", shows[0]);
            Assert.Contains("GraphicsPanel/QualityDropdown/Label: Medium", shows[1]);
            Assert.Contains("GraphicsPanel/ResolutionDropdown/Label: 1920 x 1080", shows[1]);
            Assert.DoesNotContain("AudioPanel", shows[1]);
            // Switching tabs shows the new choices at once.
            Assert.Contains("QualityDropdown/Label: High", shows[2]);
            Assert.Contains("ResolutionDropdown/Label: 1280 x 720", shows[2]);

            output = game.Run(ToMenu, "click SettingsButton", "frames 1", "call MasterSlider Slider.get_value",
                "call MusicSlider Slider.get_value", "call SFXSlider Slider.get_value", "call FullscreenToggle Toggle.get_isOn",
                "click GraphicsTab", "show", "choose QualityDropdown 0");
            // The untouched SFX slider reads 0.80, and the graphics picks survived the restart
            // though SaveButton was not clicked after them.
            Assert.Equal(new[] { "0.00", "0.50", "0.80", "False" }, Results(output));
            Assert.Contains("QualityDropdown/Label: High", GameRun.Shows(output)[0]);
            // Index 0 is a choice like any other, not an unset value.
            Assert.Contains("QualityDropdown/Label: Low", GameRun.Shows(game.Run(ToMenu, "click SettingsButton", "frames 1", "click GraphicsTab", "show"))[0]);
        }

        /// <summary>
        /// Shows: 0 the main menu, 1 just after the map opens, 2 two seconds later, 3 after the
        /// three AudioManager calls.
        /// </summary>
        [Fact]
        public void ThemesFollowTheScenesAndSoundsAndPlaylistsPlay()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(ToMenu, "wait 4.2", "show", "click CampaignButton", "wait 1.2", "show", "wait 2", "show",
                "call AudioManager AudioManager.PlaySound LevelManager Wind",
                "call AudioManager AudioManager.PlayRandomSoundFromPlaylist Level1Building Footsteps",
                "call AudioManager AudioManager.PlaySoundFromPlaylist StateDrivenCamera Footsteps 2 1.2", "show"));
            Assert.Contains("sound AudioManager/MainMenuTheme-Theme: MainMenuTheme", shows[0]);
            Assert.DoesNotContain("CampaignTheme", shows[0]);
            Assert.Contains("sound AudioManager/CampaignTheme-Theme: CampaignTheme", shows[1]);
            Assert.DoesNotContain("MainMenuTheme", shows[2]);
            Assert.Contains("sound AudioManager/CampaignTheme-Theme: CampaignTheme", shows[2]);
            Assert.Contains("sound LevelManager: Wind", shows[3]);
            // The random pick may be any of the three footsteps.
            Assert.Matches("sound Level1Building: Footstep[123]", shows[3]);
            // Playlist index 2 plays Footstep3, so the index counts from 0.
            Assert.Contains("sound StateDrivenCamera: Footstep3", shows[3]);
        }

        /// <summary>
        /// Shows: 0 the map, 1 Level 1 selected, 2 preview open, 3 leaderboard open, 4 the overview
        /// after LevelComplete 500 unlocked more levels, 5 after NextButton, 6 after GoToButton, 7
        /// after PlayButton.
        /// </summary>
        [Fact]
        public void LevelMapSelectsShowsUnlockedLevelsMovesBetweenThemAndPlays()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run(ToCampaign, "show", SelectLevel1, "show",
                "click PreviewButton", "show", "click ClosePreviewButton", "click LeaderboardButton", "show", "click CloseLeaderboardButton",
                "call SaveLoadManager LevelDataManager.LevelComplete 500", "click OverviewButton", "wait 0.2", "show",
                "press Mouse0", "wait 0.2", "click NextButton", "wait 0.2", "show", "click PreviousButton", "wait 0.2",
                "click GoToButton", "wait 0.2", "show", "click BackButton", "wait 0.2", "click PlayButton", "frames 2", "show"));
            Assert.Contains("object Level1Building", shows[0]);
            Assert.DoesNotContain("Level2Building", shows[0]);
            Assert.DoesNotContain("Level1-1Building", shows[0]);
            Assert.Contains("LevelNameText: Forest Road", shows[1]);
            Assert.DoesNotContain("NextButton", shows[1]);
            Assert.Contains("button CampaignCanvas/LevelPreviewPanel/ClosePreviewButton", shows[2]);
            Assert.DoesNotContain("PlayButton", shows[2]);
            // An empty leaderboard row shows nothing after its label.
            Assert.Contains("LeaderboardPanel/Score1: \n", shows[3].Replace("\r", ""));
            Assert.DoesNotContain("PlayButton", shows[3]);
            Assert.Contains("object Level2Building", shows[4]);
            Assert.Contains("object Level1-1Building", shows[4]);
            Assert.Contains("LevelNameText: Mountain Pass", shows[5]);
            Assert.Contains("button CampaignCanvas/GeneralPanel/PreviousButton", shows[5]);
            Assert.Contains("LevelNameText: Hidden Grove", shows[6]);
            Assert.Contains("button CampaignCanvas/GeneralPanel/BackButton", shows[6]);
            Assert.StartsWith("scene: Level 1\n", shows[7]);
        }

        /// <summary>
        /// Run one only calls the manager; run two, a new process, lists what was saved.
        /// </summary>
        [Fact]
        public void AchievementsUnlockedAndInProgressAreListedAfterARestart()
        {
            using var game = new GameRun();
            game.Run("call AchievementManager AchievementManager.Unlock FirstTimePlaying",
                "call AchievementManager AchievementManager.AddAchievementProgress TotalDamage 1200");
            string show = GameRun.Shows(game.Run(ToMenu, "click AchievementsButton", "show"))[0];
            Assert.Contains("First time playing: unlocked", show);
            Assert.Contains("Finish a level with 3 hearts: locked", show);
            Assert.Contains("Deal 10000 damage: 1200/10000", show);
        }

        /// <summary>
        /// Results: 0 and 1 the open light and the closed lid at 2.5 s, 2 to 7 the six left lights
        /// 0.3 s later, 8 to 13 the same lights 2.2 s on, 14 and 15 the crystal's material one and
        /// 2.1 s after Change.
        /// </summary>
        [Fact]
        public void EyesBlinkAndReopenAndColorChangeFadesTheMaterial()
        {
            using var game = new GameRun();
            string[] eyes = Enumerable.Range(1, 6).Select(i => $"call Eyes/Eyes{i}/LightLeft Light.get_intensity").ToArray();
            var results = Results(game.Run(ToMenu, "wait 2.5", "call Eyes/Eyes1/LightLeft GameObject.get_activeSelf",
                "call Eyes/Eyes1/ClosedLeft GameObject.get_activeSelf", "wait 0.3", string.Join("\n", eyes), "wait 2.2", string.Join("\n", eyes),
                "call Crystal ColorChange.Change", "wait 1", "call Crystal Renderer.get_material", "wait 1.1", "call Crystal Renderer.get_material"));
            Assert.Equal(new[] { "True", "False" }, results.Take(2));
            // At least one light is below the 0.15 that all six return to.
            Assert.Contains(results.Skip(2).Take(6), r => float.Parse(r, System.Globalization.CultureInfo.InvariantCulture) < 0.15f);
            Assert.All(results.Skip(8).Take(6), r => Assert.Equal("0.15", r));
            // One second in, the colour is still on its way; 2.1 s in, it has reached (1.00, 0.20,
            // 0.80, 1.00).
            Assert.EndsWith("(0.61, 0.30, 0.90, 1.00)", results[14]);
            Assert.EndsWith("(1.00, 0.20, 0.80, 1.00)", results[15]);
        }
    }
}
