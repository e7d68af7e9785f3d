/*
 * Menu and game-flow tests that drive the example through Play commands (clicks, waits, joystick
 * input, touches) and then check the active scene, the shown objects, the texts and PlayerPrefs.
 * Each test inherits the Game setup, so it begins on the loaded menu with cleared prefs and a
 * fixed random seed. Stage skips the tutorial and opens survival or a campaign level. Waits give
 * the host frames for scene loads and timers, and several tests reload the menu with Host.Load
 * between steps.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MenuAndFlowTests : Game
    {
        [Fact]
        public void MenuOpensOnlyUnlockedLevelsAndSurvival()
        {
            // All prefs are cleared by the Game setup, so Level3 is expected to stay closed: the
            // menu remains active and no LevelCurrent is saved.
            Play("click Campaign", "click Level3", "wait 0.1");
            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.False(PlayerPrefs.HasKey("LevelCurrent"));

            // Level 1 is open. Its click at once stores LevelCurrent 1 and GAMEMODE 0 and shows
            // the loading text, but the moon scene becomes active only after the next wait.
            Play("click Level1");
            Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent"));
            Assert.Equal(0, PlayerPrefs.GetInt("GAMEMODE"));
            Assert.True(Shown("textLoading"));
            Play("wait 0.1");
            Assert.Equal("moon", SceneManager.GetActiveScene().name);

            Play("click Menu");
            Host.Load("menu");
            Play("wait 0.1", "click Survival", "wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODE"));
            Assert.Equal("mars", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void MenuFlagPicksThePanelAndMoreGamesOpensItsAddress()
        {
            // By default the menu shows the modes panel. A saved lvls flag of 1 makes the next
            // menu load show the level panel instead and reset the flag to 0.
            Assert.True(Shown("modes") && !Shown("lvls"));
            PlayerPrefs.SetInt("lvls", 1);
            Host.Load("menu");
            Play("wait 0.1");
            Assert.True(Shown("lvls") && !Shown("modes"));
            Assert.Equal(0, PlayerPrefs.GetInt("lvls"));
            // The opened address is checked through the log, which the Game setup captures from
            // Console.
            Play("click crossPromo");
            Assert.Contains("Open URL: " + Example.Scenes.GameURL, log.ToString());
        }

        [Fact]
        public void StageStartsPausedOnTheTutorialUntilItIsSaved()
        {
            // Without the tutor pref the stage opens on the tutorial. A second of joystick input
            // then leaves the time scale at 0, the state at Pause and the player at z 0.
            Play("click Campaign", "click Level1", "wait 0.1");
            Assert.NotNull(GameObject.Find("GameManager"));
            Assert.NotNull(GameObject.Find("FadeRed"));
            Assert.Equal("Take oxygen 2 times", TextOf("Goal"));
            Assert.True(Shown("Tutorial"));
            Play("joy 0 1", "wait 1");
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
            Assert.Equal(0, Player.transform.position.z);

            // Confirming the tutorial saves tutor 1. The joystick input given before then moves
            // the player past z 5.
            Play("click TutorialOK", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
            Assert.False(Shown("Tutorial"));
            Assert.True(Player.transform.position.z > 5);
            Assert.Equal("0", TextOf("Coins"));
        }

        [Fact]
        public void PaidBonusOnlyWhereItsScriptIsEnabled()
        {
            Play("click Survival", "wait 0.1");
            // The bonus script is switched on only after the stage has loaded. Confirming the
            // tutorial then shows 100000 coins and saves 100 money.
            Gm.GetComponent<IfYouBuyItIGiveYouMoney>().enabled = true;
            Play("click TutorialOK", "wait 0.1");
            Assert.Equal("100000", TextOf("Coins"));
            Assert.Equal(100, PlayerPrefs.GetInt("money"));
        }

        [Fact]
        public void CampaignGoalsOfAllEighteenLevelsWinTheLevel()
        {
            string[] goals = { "Take oxygen 2 times", "Kill 1 alien", "Get 2x combo", "Kill 3 aliens", "Take oxygen 10 times",
                "Get a new level", "Get 4x combo", "Kill 8 aliens", "Buy a new hat", "Take oxygen 20 times", "Get a new level",
                "Kill 15 aliens", "Change type of rocket trail", "Get a new level", "Get SuPeR cOmBo", "Kill 3 aliens by slam",
                "Get a new level", "Kill 10 aliens by slam" };
            // goals, needed and counters run parallel by level index, and each letter names the
            // PlayerController counter that Count sets. For example, level 3 has 'C', so
            // currentCombo is set to 1 and then to 2.
            int[] needed = { 2, 1, 2, 3, 10, 1, 4, 8, 1, 20, 1, 15, 1, 1, 5, 3, 1, 10 };
            string counters = "OACAOLCAHOLATLCSLS";
            for (int level = 1; level <= 18; level++)
            {
                // Each level starts from a fresh menu load, because Stage clicks through Campaign
                // and the level button.
                Host.Load("menu");
                Play("wait 0.02");
                Stage(level);
                Assert.Equal(goals[level - 1], TextOf("Goal"));
                void Count(int n)
                {
                    switch (counters[level - 1])
                    {
                        case 'O': Pc.currentOxygen = n; break;
                        case 'A': Pc.currentAlien = n; break;
                        case 'C': Pc.currentCombo = n; break;
                        case 'H': Pc.currentHat = n; break;
                        case 'L': Pc.currentLevel = n; break;
                        case 'T': Pc.currentRocketTrailType = n; break;
                        default: Pc.currentSlamKilledAliens = n; break;
                    }
                }
                // One short of the goal must not win. Reaching it must show ScreenWin and save the
                // next level, capped at 18: after level 18, LevelCurrent stays 18.
                Count(needed[level - 1] - 1);
                Play("wait 0.05");
                Assert.False(Shown("ScreenWin"));
                Count(needed[level - 1]);
                Play("wait 0.02");
                Assert.True(Shown("ScreenWin"), "level " + level);
                Assert.Equal(System.Math.Min(level + 1, 18), PlayerPrefs.GetInt("LevelCurrent"));
            }
            // From the last win screen, Levels reaches the menu with the level panel, while Menu
            // from the pause screen reaches it with the modes panel.
            Play("click Levels", "wait 0.1");
            Assert.True(Shown("lvls") && !Shown("modes"));
            Play("click Level18", "wait 0.1", "click Pause", "click Menu", "wait 0.1");
            Assert.True(Shown("modes") && !Shown("lvls"));
        }

        [Fact]
        public void WinThenNextOpensTheFollowingLevel()
        {
            Stage(1);
            // Two oxygen pickups, each a touch and a TakeOxygen click, with a part between them.
            // The win counts one ad, and Next opens level 2 with MaxOpenLevel raised to 2.
            Play("touch Player Oxygen", "wait 0.05", "click TakeOxygen", "part Player Oxygen", "wait 0.05",
                "touch Player Oxygen", "wait 0.05", "click TakeOxygen", "wait 0.05");
            Assert.True(Shown("ScreenWin"));
            Assert.Equal(1, Gm.gb.shown);
            Play("click Next", "wait 0.1");
            Assert.Equal("Kill 1 alien", TextOf("Goal"));
            Assert.Equal(2, PlayerPrefs.GetInt("MaxOpenLevel"));
        }

        [Fact]
        public void DeathInCampaignLosesAndRestartReloads()
        {
            // Damage of 1000 kills the player. A campaign loss offers no Resurrect and counts one
            // ad, and Restart reopens the same level goal.
            Stage(2);
            Pc.ApplyDamage(1000);
            Play("wait 0.05");
            Assert.True(Shown("ScreenLose"));
            Assert.False(Shown("Resurrect"));
            Assert.Equal(1, Gm.gb.shown);
            Play("click Restart", "wait 0.1");
            Assert.True(Shown("ScreenGame"));
            Assert.Equal("Kill 1 alien", TextOf("Goal"));
        }

        [Fact]
        public void ResurrectInSurvivalRespawnsWithHalfHealth()
        {
            // The player moves for a second and then dies. Resurrect must restore the game screen
            // and joystick, 50 health and z 0, and a later LANRIDORFlurry event records the death.
            Stage();
            Play("joy 0 1", "wait 1", "joy 0 0");
            Pc.ApplyDamage(1000);
            Play("wait 0.05");
            Assert.True(Shown("ScreenLose"));
            Play("click Resurrect", "wait 1");
            Assert.True(Shown("ScreenGame") && Shown("Single Joystick"));
            Play("wait 1");
            Assert.Equal(50, Pc.healthCurrent);
            Assert.Equal(0, Player.transform.position.z);
            Play("wait 4");
            Assert.Contains("Player died at level", string.Join(",", Object.FindObjectOfType<LANRIDORFlurry>().events));
        }

        [Fact]
        public void EveryThirdPauseShowsAnAdAndMenuSavesTheLevelFlag()
        {
            Stage();
            // Three pause and resume pairs give exactly one ad. A fourth pause stops time, and
            // Levels then loads the menu on the level panel.
            for (int i = 0; i < 3; i++) Play("click Pause", "click Resume");
            Assert.Equal(1, Gm.gb.shown);
            Play("click Pause");
            Assert.Equal(0, Time.timeScale);
            Play("click Levels", "wait 0.1");
            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.True(Shown("lvls"));
        }

        [Fact]
        public void AdAfterThreeMinutesWithoutAHitOrAnAd()
        {
            // After the ad from the pauses, 170 seconds bring no new one and 181 seconds do.
            // Another 181 seconds bring the third ad.
            Stage(0, ("foodLvl", 10));
            Play("wait 30", "click Pause", "click Restart", "wait 0.1");
            for (int i = 0; i < 3; i++) Play("click Pause", "click Resume");
            Play("wait 170");
            Assert.Equal(1, Gm.gb.shown);
            Play("wait 11");
            Assert.Equal(2, Gm.gb.shown);
            Play("wait 181");
            Assert.Equal(3, Gm.gb.shown);
        }

        [Fact]
        public void ProgressSurvivesSceneChangesAndANewRun()
        {
            // With 300 xpCurrency saved, the second hat is bought. After the restart, coins read 0
            // while PLEVEL 4 and hat 1 remain. Host.Quit then writes the file named by
            // PLAYERPREFS, which holds both keys as JSON pairs.
            Stage(0, ("xpCurrency", 300), ("PLEVEL", 4), ("XP", 100));
            Play("click HatsShopButton", "click NextHat", "click BuyHat", "click CloseHatsShop");
            Play("click Pause", "click Restart", "wait 0.1");
            Assert.Equal("0", TextOf("Coins"));
            Assert.Equal("4", TextOf("PlayerLevel"));
            Assert.Equal(1, Gm.selectedHat);
            Host.Quit();
            var saved = File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS"));
            Assert.Contains("\"boughtHat_1\":1", saved);
            Assert.Contains("\"PLEVEL\":4", saved);
        }
    }
}
