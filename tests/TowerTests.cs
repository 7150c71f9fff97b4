/*
 * Drives a game through scripted commands, one new GameRun per scenario, and checks towers,
 * enemies and units in a level. Level builds the start-up path into a level, and Place and Select
 * wrap pointer clicks on screen positions. Each run returns one output string, which is parsed in
 * two ways. Results collects the values returned by call commands, and GameRun.Shows splits out
 * the show snapshots, in which Line finds single rows. The tests cover shop purchases and prices,
 * damage, target modes, upgrade locks, burn priority, fire-rate buffs and unit selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class TowerTests
    {
        // Splash -> menu -> campaign -> the building at (x, y) -> play. Level 1 at (710, 540), Level 1-1 at (710, 789).
        private static string[] Level(params string[] then) => Level(540, then);

        /// <summary>
        /// The two frames after the pointer move give the game time to see the pointer over the
        /// building before the press; the caller's commands start only after the 2.1 s wait that
        /// follows PlayButton.
        /// </summary>
        private static string[] Level(int y, string[] then) => new[]
        {
            "wait 1", "click SplashButton", "wait 4", "click CampaignButton", "wait 2",
            $"mouse 710 {y}", "frames 2", "press Mouse0", "wait 1", "click PlayButton", "wait 2.1",
        }.Concat(then).ToArray();

        // Level 1-1 with a save that unlocks it; it starts with 700 coins and its wave 2 mixes an Ogre (boss, danger 3) with goblins (danger 1).
        private static string RunSideLevel(params string[] then)
        {
            using var game = new GameRun();
            // Written before Run, so the game starts from this save: two level items and one
            // side-level item connected to level 1, all marked unlocked, so that the building at y
            // 789 can be played.
            File.WriteAllText(Path.Combine(game.DataDir, "LevelSaveData.json"), "{\"lastUnlockedLevel\":1,\"levelSaveItems\":[{\"sidelevelConnectedToLevel\":0,\"isUnlocked\":true,\"achievedScore\":100},"
                + "{\"sidelevelConnectedToLevel\":0,\"isUnlocked\":true,\"achievedScore\":0}],\"sidelevelSaveItems\":[{\"sidelevelConnectedToLevel\":1,\"isUnlocked\":true,\"achievedScore\":0}]}");
            return game.Run(Level(789, then));
        }

        private static string Run(params string[] then)
        {
            // Each call builds its own GameRun and disposes it once the output is returned.
            using var game = new GameRun();
            return game.Run(Level(then));
        }

        /// <summary>
        /// After the shop click, the pointer moves and two frames pass so the preview can follow it
        /// before the left press places the tower; Select is the same without the shop click.
        /// </summary>
        private static string[] Place(string item, int x, int y) => new[] { $"click {item}", $"mouse {x} {y}", "frames 2", "press Mouse0", "frames 2" };

        private static string[] Select(int x, int y) => new[] { $"mouse {x} {y}", "frames 2", "press Mouse0", "frames 2" };

        /// <summary>
        /// Each "=&gt; " line is one returned value in command order, so tests index results by the
        /// order of their call commands.
        /// </summary>
        private static string[] Results(string output) => output.Split('\n').Where(l => l.StartsWith("=> ")).Select(l => l.Substring(3).Trim()).ToArray();

        /// <summary>
        /// Gives null when no row starts with the prefix.
        /// </summary>
        private static string Line(string show, string start) => show.Split('\n').FirstOrDefault(l => l.StartsWith(start))?.Trim();

        /// <summary>
        /// Prefixes of rows in a show snapshot; the value follows the colon and space.
        /// </summary>
        private const string Coins = "text LevelCanvas/ResourceHUD/CurrencyText: ";
        private const string Lives = "text LevelCanvas/ResourceHUD/LifeText: ";
        private const string Shop = "button LevelCanvas/Shop/";
        private const string Archer = "object ObjectPooler/ShootingTowerPool/ShootingTower(Clone)";
        private const string Upgrades = "button LevelCanvas/DefenseSelection/SelectionPanel/UpgradeHud/UpgradePath";
        private const string TargetText = "text LevelCanvas/DefenseSelection/SelectionPanel/TargetTypeSelection/TargetTypeText: ";

        [Fact]
        public void ShopItemSelectsATowerWhosePreviewFollowsThePointerAndAClickPlacesAndPaysForIt()
        {
            // Pointer 921,630 is over the tile at (-0.87, 0.50, 2.00) and 1077,630 over the one at
            // (2.60, 0.50, 2.00); five snapshots are taken: preview, moved preview, placed Archer,
            // three towers, failed Melee.
            string[] shows = GameRun.Shows(Run(new[] { "click ShootingTowerItem", "mouse 921 630", "frames 2", "show", "mouse 1077 630", "frames 2", "show", "press Mouse0", "frames 2", "show" }
                .Concat(Place("SpawningTowerItem", 921, 450)).Concat(Place("PulsingTowerItem", 1077, 450)).Append("show")
                .Concat(Place("MeleeTowerItem", 765, 630)).Append("show").ToArray()));
            Assert.Contains(Archer + " [Tower] at (-0.87, 0.50, 2.00)", shows[0]);
            // Before the click the preview has no Detection child and nothing is charged, so coins
            // stay at 500.
            Assert.DoesNotContain("/Detection", shows[0]);
            Assert.Contains(Coins + "500", shows[0]);
            Assert.Contains(Archer + " [Tower] at (2.60, 0.50, 2.00)", shows[1]);
            Assert.Contains(Archer + "/Detection", shows[2]);
            // The Archer costs 100 (500 - 100 = 400), and the Melee item is still enabled.
            Assert.Contains(Coins + "400", shows[2]);
            Assert.Contains(Shop + "MeleeTowerItem\n", shows[2]);
            // The Spawning and Pulsing towers cost 350 together, and the 50 coins left are below
            // every item's price, so all four show (off).
            Assert.Contains(Coins + "50", shows[3]);
            foreach (string item in new[] { "ShootingTowerItem", "SpawningTowerItem", "PulsingTowerItem", "MeleeTowerItem" })
                Assert.Contains(Shop + item + " (off)", shows[3]);
            // Placing the disabled Melee item builds nothing and charges nothing.
            Assert.Contains(Coins + "50", shows[4]);
            Assert.DoesNotContain("MeleeTower(Clone)", shows[4]);
            // Escape cancels the selection, so a later click on a tile places and charges nothing.
            string escaped = GameRun.Shows(Run("click ShootingTowerItem", "press Escape", "frames 2", "press Escape", "frames 2", "mouse 921 630", "frames 2", "press Mouse0", "frames 2", "show"))[0];
            Assert.Contains(Coins + "500", escaped);
            Assert.DoesNotContain(Archer + " [Tower]", escaped);
        }

        [Fact]
        public void EachTowerDamagesTheEnemiesInItsRangeWithItsAmmo()
        {
            // Wave 1 (five goblins 1.5 s apart) is over after 30 s; wave 2's goblins walk close enough for the chain zaps.
            string[] Fight(string item, string probe) => Level(Place(item, 921, 630).Concat(Enumerable.Range(0, 60).SelectMany(i => new[] { "wait 0.5", probe }))
                .Concat(new[] { "call AchievementManager AchievenmentListIngame.OpenWindow", "show" }).Concat(Enumerable.Range(0, 60).SelectMany(i => new[] { "wait 0.5", probe })).ToArray());
            // Each tuple holds the shop item, the probe call, a value the probe must return at
            // least once, and the least coins allowed after wave 1 (0 skips that check). The four
            // games run in parallel Tasks, each on its own GameRun.
            var runs = new[]
            {
                ("ShootingTowerItem", "call BurnVFX(Clone) GameObject.get_activeInHierarchy", "True", 450),
                ("SpawningTowerItem", "call ZapEffect(Clone) GameObject.get_activeInHierarchy", "True", 350),
                ("PulsingTowerItem", "call Goblin(Clone) EnemyStats.get_Speed", "1.25", 0),
                ("MeleeTowerItem", "call MeleeAmmo(Clone) GameObject.get_activeInHierarchy", "True", 300),
            }.Select(r => Task.Run(() => { using var game = new GameRun(); return (r, output: game.Run(Fight(r.Item1, r.Item2))); })).ToArray();
            foreach (var (r, output) in runs.Select(t => t.Result))
            {
                Assert.Contains(r.Item3, Results(output));
                string show = GameRun.Shows(output)[0];
                // [1-9]\d* rules out 0, so the tower dealt some damage.
                Assert.Matches(@"Deal 10000 damage: [1-9]\d*/10000", show);
                if (r.Item4 > 0)
                {
                    // No life lost, and the coins are at or above the threshold: the Archer leaves
                    // 400 after its purchase, so 450 means at least 50 were earned.
                    Assert.Contains(Lives + "20\n", show);
                    Assert.True(int.Parse(Line(show, Coins).Substring(Coins.Length).Trim()) >= r.Item4, r.Item1 + " kills wave 1: " + Line(show, Coins));
                }
            }
        }

        // The Archer's head turns to its target: the enemy whose bearing from the tower is nearest the head's yaw is the one it aims at.
        [Fact]
        public void TargetModesPickTheFirstLastStrongestWeakestOrClosestEnemy()
        {
            // Two path-1 upgrades, then 16 s for enemies to arrive; each of the 60 rounds moves to
            // the next target mode, waits 1 s, and records a snapshot and the Head's Euler angles.
            string output = RunSideLevel(Place("ShootingTowerItem", 921, 630).Concat(Select(921, 630))
                .Concat(new[] { "click UpgradeButton1", "click UpgradeButton1", "wait 16" })
                .Concat(Enumerable.Range(0, 60).SelectMany(i => new[] { "click NextTargetButton", "wait 1", "show", "call Head Transform.get_eulerAngles" })).ToArray());
            string[] shows = GameRun.Shows(output);
            // One yaw per round, since the head probe is the only call that returns a value.
            string[] yaws = Results(output);
            // Captures the pool name (such as Ogre) and the hitbox's x and z.
            var enemy = new Regex(@"ObjectPooler/(\w+)Pool/\w+\(Clone\)/Hitbox \[Enemy\] at \((-?[\d.]+), [\d.]+, (-?[\d.]+)\)");
            // The Archer's tile position, matching the (-0.87, 0.50, 2.00) that placement shows.
            const double tx = -0.866, tz = 2;
            var checkedModes = new HashSet<string>();
            for (int i = 0; i < yaws.Length; i++)
            {
                // Snapshots and yaws are paired from the end, so any earlier snapshot would not
                // shift them.
                string show = shows[shows.Length - yaws.Length + i];
                string mode = Line(show, TargetText).Substring(TargetText.Length);
                // Bearing is atan2(dx, dz) in degrees, moved into 0 to 360: an enemy 3 units from
                // the tower along +x (dx 3, dz 0) is at 90°, one 3 units along +z at 0°; enemies
                // at 6.2 or more are dropped.
                var all = enemy.Matches(show).Select(m => (kind: m.Groups[1].Value, x: Parse(m.Groups[2].Value), z: Parse(m.Groups[3].Value)))
                    .Select(e => (e.kind, e.x, dist: Math.Sqrt((e.x - tx) * (e.x - tx) + (e.z - tz) * (e.z - tz)), bearing: (Math.Atan2(e.x - tx, e.z - tz) * 180 / Math.PI + 360) % 360))
                    .Where(e => e.dist < 6.2).ToList();
                // With fewer than two enemies left, every mode picks the same one, so the round
                // can't tell modes apart.
                if (all.Count < 2) continue;
                int danger(string kind) => kind == "Ogre" ? 3 : 1;
                // Larger x counts as further along the path: First takes the largest x and Last
                // the smallest; Strong and Weak keep the highest or lowest danger, then take the
                // largest x; any other mode, Close, takes the nearest.
                var expected = mode switch
                {
                    "First" => all.OrderByDescending(e => e.x).First(),
                    "Last" => all.OrderBy(e => e.x).First(),
                    "Strong" => all.Where(e => danger(e.kind) == all.Max(a => danger(a.kind))).OrderByDescending(e => e.x).First(),
                    "Weak" => all.Where(e => danger(e.kind) == all.Min(a => danger(a.kind))).OrderByDescending(e => e.x).First(),
                    _ => all.OrderBy(e => e.dist).First(),
                };
                // The second Euler component is the yaw.
                double yaw = Parse(yaws[i].Trim('(', ')').Split(", ")[1]);
                // The round is skipped when the expected enemy is farther than 5.7, near the 6.2
                // cut, or another enemy lies within 10° of its bearing, where the yaw could match
                // either.
                if (expected.dist > 5.7 || all.Any(e => e != expected && Math.Abs(e.bearing - expected.bearing) < 10)) continue;
                var aimed = all.OrderBy(e => Math.Abs(e.bearing - yaw)).First();
                Assert.True(aimed == expected, $"{mode}: aims at {aimed}, expected {expected} (yaw {yaw}) in\n{show}");
                checkedModes.Add(mode);
            }
            // Each of the five modes must pass in at least one round, so the 60 rounds have to
            // give a usable case for every mode.
            Assert.Equal(new[] { "Close", "First", "Last", "Strong", "Weak" }, checkedModes.OrderBy(m => m));
        }

        [Fact]
        public void ClickedTowerShowsItsPanelAndRangeCyclesItsTargetModeAndSellsForHalfItsCost()
        {
            // UpgradeButton1 grows the range indicator's scale from 4 to 5, and two Next clicks
            // then three Previous clicks step through the target modes.
            string output = Run(Place("ShootingTowerItem", 921, 630).Concat(Select(921, 630)).Concat(new[] { "show", "call RangeIndicator Transform.get_localScale",
                "click UpgradeButton1", "frames 2", "call RangeIndicator Transform.get_localScale", "click NextTargetButton", "click NextTargetButton", "frames 1", "show",
                "click PreviousTargetButton", "click PreviousTargetButton", "click PreviousTargetButton", "frames 1", "show", "click SellButton", "frames 2", "show" })
                .Concat(Place("PulsingTowerItem", 921, 630)).Append("show").ToArray());
            string[] shows = GameRun.Shows(output);
            Assert.Contains("DefenseName: Archer Tower", shows[0]);
            Assert.Contains(TargetText + "Close", shows[0]);
            Assert.Equal(new[] { "(4.00, 4.00, 1.00)", "(5.00, 5.00, 1.00)" }, Results(output));
            // The first path-1 upgrade costs 80: 400 - 80 = 320.
            Assert.Contains(Coins + "320", shows[1]);
            Assert.Contains(TargetText + "Last", shows[1]);
            Assert.Contains(TargetText + "Weak", shows[2]);
            // Selling returns half of the 180 spent (100 + 80): 320 + 90 = 410, and the selection
            // panel is gone.
            Assert.Contains(Coins + "410", shows[3]);
            Assert.DoesNotContain("ShootingTower(Clone)", shows[3]);
            Assert.DoesNotContain("DefenseName", shows[3]);
            // The sold tower's tile takes a new tower at the same position.
            Assert.Contains("PulsingTower(Clone) [Tower] at (-0.87, 0.50, 2.00)", shows[4]);
        }

        // Path 1 and path 2 bought: path 3 shows its lock and a click pays nothing, with coins to spare; path 1 full: the last upgrade of path 2 is locked; a locked click pays nothing.
        [Fact]
        public void UpgradesLockAThirdPathAndTheLastUpgradeOfASecondPathAndPayOnlyWhenBought()
        {
            string output = RunSideLevel(Place("ShootingTowerItem", 921, 630).Concat(Select(921, 630)).Concat(new[] {
                "click UpgradeButton1", "click UpgradeButton2", "frames 2", "show", "call Lock3 GameObject.get_activeSelf", "click UpgradeButton3", "frames 2", "show",
                "click UpgradeButton1", "frames 2", "show", "click UpgradeButton2", "frames 2", "show", "click SellButton", "frames 2", "show" }).ToArray());
            string[] shows = GameRun.Shows(output);
            // The side level starts with 700 coins: 700 - 100 (Archer) - 80 (path 1) - 90 (path 2)
            // = 430, and path 1's button stays enabled.
            Assert.Contains(Coins + "430", shows[0]);
            Assert.Contains(Upgrades + "1/UpgradeButton1\n", shows[0]);
            // Lock3 is active once two paths have been bought.
            Assert.Equal(new[] { "True" }, Results(output));
            // The click on the locked path 3 leaves the coins at 430.
            Assert.Contains(Coins + "430", shows[1]);
            // The second path-1 upgrade costs 150 (430 - 150 = 280) and turns path 2's button
            // (off).
            Assert.Contains(Coins + "280", shows[2]);
            Assert.Contains(Upgrades + "2/UpgradeButton2 (off)", shows[2]);
            // The click on the locked path-2 upgrade leaves the coins at 280.
            Assert.Contains(Coins + "280", shows[3]);
            // Selling returns half of the 420 spent (100 + 80 + 90 + 150): 280 + 210 = 490.
            Assert.Contains(Coins + "490", shows[4]);
        }

        [Fact]
        public void PulseSlowsGoblinsButNotTheBoss()
        {
            // Each round reads a Goblin's speed and then the Ogre's, so results at even positions
            // are goblins and those at odd positions are the Ogre.
            string output = RunSideLevel(Place("PulsingTowerItem", 921, 630).Concat(Enumerable.Range(0, 120).SelectMany(i => new[] { "wait 0.5", "call Goblin(Clone) EnemyStats.get_Speed", "call Ogre(Clone) EnemyStats.get_Speed" })).ToArray());
            string[] r = Results(output);
            Assert.Contains("1.25", r.Where((v, i) => i % 2 == 0));
            Assert.All(r.Where((v, i) => i % 2 == 1), v => Assert.Equal("1.50", v));
        }

        // Wave 3's Ogre walks alone (its goblins are gone) past an Archer with Hot Rounds (burn priority 1, 6 s) on N2, then a plain Archer (priority 0, 4 s) on N6.
        // The plain Archer's later hits do not replace the running burn: it goes out 6 s after the last Hot Rounds hit (Ogre near x 8.3), not 4 s after the plain one's (near x 12.4).
        [Fact]
        public void DotOfLowerPriorityDoesNotReplaceTheRunningOne()
        {
            // Path 2 on the Archer at 765 gives it Hot Rounds, and the Archer at 1077 stays plain;
            // after 58 s, 32 probes half a second apart read the Ogre's position and whether a
            // burn effect is active.
            string[] r = Results(Run(Place("ShootingTowerItem", 765, 630).Concat(Select(765, 630)).Concat(new[] { "click UpgradeButton2", "frames 2" })
                .Concat(Place("ShootingTowerItem", 1077, 630)).Append("wait 58")
                .Concat(Enumerable.Range(0, 32).SelectMany(i => new[] { "wait 0.5", "call Ogre(Clone) Transform.get_position", "call BurnVFX(Clone) GameObject.get_activeInHierarchy" })).ToArray()));
            // Results alternate position and burn state; x is the first component of the position.
            var probes = Enumerable.Range(0, r.Length / 2).Select(i => (x: Parse(r[2 * i].Trim('(', ')').Split(", ")[0]), burning: r[2 * i + 1] == "True")).ToList();
            // At least one probe must fall between x 9.5 and 13.5, so the no-burn check can't pass
            // on an empty set.
            Assert.Contains(probes, p => p.x > 9.5 && p.x < 13.5);
            Assert.All(probes.Where(p => p.x > -2 && p.x < 6), p => Assert.True(p.burning, $"the Ogre at x {p.x} burns"));
            Assert.All(probes.Where(p => p.x > 9.5 && p.x < 13.5), p => Assert.False(p.burning, $"the Ogre at x {p.x} still burns"));
        }

        [Fact]
        public void NeighbourBuffsBoostTileAndBuffUnitRaiseTheFireRate()
        {
            // A Pulsing tower rebuilt beside War Drums is buffed again, and a sold Archer built again and given War Drums buffs by 0.3, not 0.6.
            string[] warDrums = { "click UpgradeButton3", "click UpgradeButton3", "frames 2", "call PulsingTower(Clone) TowerStats.get_FireRate" };
            // 2000 coins pay for every purchase; the Archer at 765 and the Pulsing tower at 843
            // sit side by side.
            string[] adjacent = Results(Run(new[] { "call PlayerManager PlayerManager.set_CurrencyAmount 2000" }.Concat(Place("ShootingTowerItem", 765, 630)).Concat(Place("PulsingTowerItem", 843, 630))
                .Append("call PulsingTower(Clone) TowerStats.get_FireRate").Concat(Select(765, 630)).Concat(warDrums)
                .Concat(Select(843, 630)).Append("click SellButton").Concat(Place("PulsingTowerItem", 843, 630)).Concat(new[] { "frames 2", "call PulsingTower(Clone) TowerStats.get_FireRate" })
                .Concat(Select(765, 630)).Concat(new[] { "click SellButton", "frames 2", "call PulsingTower(Clone) TowerStats.get_FireRate" })
                .Concat(Place("ShootingTowerItem", 765, 630)).Concat(Select(765, 630)).Concat(warDrums).ToArray()));
            // 0.50 alone; 0.80 with War Drums beside it; 0.80 again after the rebuild; 0.50 once
            // the Archer is sold; 0.80 after a new Archer gets War Drums, rather than 1.10.
            Assert.Equal(new[] { "0.50", "0.80", "0.80", "0.50", "0.80" }, adjacent);
            // The Bard buffs a Pulsing tower rebuilt on the boost tile and takes only that buff away when he leaves; an Archer built on N5 as he leaves gets nothing.
            string[] boost = Results(Run(Place("PulsingTowerItem", 999, 630).Concat(new[] { "frames 2", "call PulsingTower(Clone) TowerStats.get_FireRate" })
                .Concat(Select(999, 630)).Append("click SellButton").Concat(Place("PulsingTowerItem", 999, 630)).Concat(new[] { "frames 2", "call PulsingTower(Clone) TowerStats.get_FireRate" })
                .Concat(Select(999, 742)).Concat(new[] { "mouse 999 1000", "frames 2", "press Mouse1", "frames 2" }).Concat(Place("ShootingTowerItem", 1077, 630))
                .Concat(new[] { "frames 30", "call PulsingTower(Clone) TowerStats.get_FireRate", "wait 4", "call ShootingTower(Clone) TowerStats.get_FireRate",
                "mouse 999 742", "frames 2", "press Mouse1", "wait 4", "call PulsingTower(Clone) TowerStats.get_FireRate" }).ToArray()));
            // 1.50 before and after the rebuild, 0.75 once the Bard has left, 1.50 for the Archer,
            // and 1.50 again after the Bard returns.
            Assert.Equal(new[] { "1.50", "1.50", "0.75", "1.50", "1.50" }, boost);
        }

        [Fact]
        public void UnitsAreSelectedByClickShiftClickAndDragAndMovedByRightClickWithTheirMarker()
        {
            // Clicking 780,765 selects the Knight, a shift-click at 999,742 adds the Bard, and a
            // right click at 1200,900 sends both.
            string output = Run(Select(780, 765).Concat(new[] { "call Knight UnitSelectionHandler.get_Selected", "call Knight Outline.get_enabled",
                "hold LeftShift", "mouse 999 742", "frames 2", "press Mouse0", "frames 2", "release LeftShift", "frames 1",
                "call Knight UnitSelectionHandler.get_Selected", "call Bard UnitSelectionHandler.get_Selected", "mouse 1200 900", "frames 2", "press Mouse1", "frames 20", "show", "wait 3", "show" })
                .Concat(Select(300, 300)).Concat(new[] { "call Knight UnitSelectionHandler.get_Selected", "call Bard UnitSelectionHandler.get_Selected",
                "mouse 1100 850", "frames 1", "hold Mouse0", "frames 2", "mouse 1400 1000", "frames 2", "release Mouse0", "frames 2",
                "call Knight UnitSelectionHandler.get_Selected", "call Bard UnitSelectionHandler.get_Selected" }).ToArray());
            // Knight selected and outlined, both selected after the shift-click, neither after the
            // click on empty ground at 300,300, both after the drag box.
            Assert.Equal(new[] { "True", "True", "True", "True", "False", "False", "True", "True" }, Results(output));
            string[] shows = GameRun.Shows(output);
            // The move marker stands at the target while they walk and is gone 3 s later, with the
            // two units side by side at z 8.
            Assert.Contains("MoveLoopIndicator(Clone) [Default] at (5.33, 0.10, 8.00)", shows[0]);
            Assert.DoesNotContain("MoveLoopIndicator", shows[1]);
            Assert.Matches(@"Units/Knight \[Unit\] at \((5|6)\.\d+, 0\.00, 8\.00\)", shows[1]);
            Assert.Matches(@"Units/Bard \[Unit\] at \((4|5)\.\d+, 0\.00, 8\.00\)", shows[1]);
            // The Knight is drag-selected and the Bard added with shift; a click while paused keeps both, and does not redo the old drag box.
            string[] paused = Results(Run(new[] { "mouse 740 720", "frames 1", "hold Mouse0", "frames 2", "mouse 820 800", "frames 2", "release Mouse0", "frames 2",
                "hold LeftShift", "mouse 999 742", "frames 2", "press Mouse0", "frames 2", "release LeftShift", "frames 1", "press Escape", "frames 2" }
                .Concat(Select(300, 300)).Concat(new[] { "press Escape", "frames 2", "call Knight UnitSelectionHandler.get_Selected", "call Bard UnitSelectionHandler.get_Selected" }).ToArray()));
            Assert.Equal(new[] { "True", "True" }, paused);
        }

        /// <summary>
        /// Invariant culture, since the printed values use '.' as the decimal point.
        /// </summary>
        private static double Parse(string s) => double.Parse(s, CultureInfo.InvariantCulture);
    }
}
