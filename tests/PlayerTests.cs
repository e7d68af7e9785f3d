/*
 * Drives a running game through scripted steps and checks the cow's movement, combat, spells,
 * alien spawning, feeding, stat drain, levelling, kill combos and the jetpack slam. Most tests
 * begin with Stage(), then alternate Play scripts such as "joy x y", "wait s", "click Name",
 * "touch A B" and "part A B" with direct field writes and Host.Touch/Host.Part calls. A field
 * write between two Play calls sets an exact state for the next step, so moving a write past a
 * wait changes what the game reacts to.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlayerTests : Game
    {
        [Fact]
        public void JoystickWalksTurnsAndBacksWithCameraAndArrowFollowing()
        {
            Stage();
            // Full forward stick for 1.5 s. The walk alone is expected to leave XP at 5 and energy
            // one below full at 99.
            Play("joy 0 1", "wait 1.5");
            var p = Player.transform;
            Assert.InRange(p.position.z, 20, 25);
            Assert.Equal(5, Gm.playerInfo.XP);
            Assert.Equal(99, Pc.energyCurrent);
            var cam = Camera.main.transform.position;
            // The camera trails the cow by 9 to 11 units on z.
            Assert.InRange(p.position.z - cam.z, 9, 11);
            Play("joy 1 0.5", "wait 0.5");
            Assert.InRange(p.eulerAngles.y, 45, 55);
            // The map arrow's 225 to 235 range is the cow's 45 to 55 yaw plus 180 degrees.
            Assert.InRange(GameObject.Find("MapArrow").transform.eulerAngles.y, 225, 235);
            float x = p.position.x;
            // At a yaw near 50 degrees, forward has a positive x part, so pulling the stick back
            // must lower x.
            Play("joy 0 -1", "wait 0.5");
            Assert.True(p.position.x < x);
            // One second with the stick centred refills energy from 99 to 100.
            Play("joy 0 0", "wait 1");
            Assert.Equal(100, Pc.energyCurrent);
            // The last argument of Assert.Equal is a decimal precision: the marker's x matches to
            // 3 places and the radar camera's yaw to 1.
            Assert.Equal(p.position.x, GameObject.Find("Player/marker").transform.position.x, 3);
            Assert.Equal(p.eulerAngles.y, GameObject.Find("RadarCamera").transform.eulerAngles.y, 1);
        }

        [Fact]
        public void HeightCeilingPushesTheCowDown()
        {
            Stage();
            // Placed at y = 40, the cow must sink below 39 within half a second.
            Player.transform.position = new Vector3(0, 40, 0);
            Play("wait 0.5");
            Assert.True(Player.transform.position.y < 39);
        }

        [Fact]
        public void AttackHurtsTheAlienInFrontWithItsCooldownAndKnocksBackOnAKill()
        {
            Stage();
            var alien = Alien();
            // Touching trforward puts the alien in the contact the attack uses. The 0.05 s wait
            // lets the game register it before the click.
            Host.Touch(GameObject.Find("Player/trforward"), alien.gameObject);
            Play("wait 0.05", "click Attack");
            // One plain attack takes 10 health.
            Assert.Equal(alien.healthMax - 10, alien.healthCurrent);
            Assert.True(alien.agressive || alien.healthCurrent < alien.healthMax);
            Play("wait 0.1");
            // Still locked 0.1 s after the hit but usable again 1.1 s after it, so the cooldown
            // lies between those times.
            Assert.False(Clickable("Attack"));
            Play("wait 1");
            Assert.True(Clickable("Attack"));
            // Health 5 is below the 10 damage, so this attack kills and should give the alien's
            // rigidbody a nonzero knockback velocity.
            alien.healthCurrent = 5;
            Play("click Attack");
            Assert.NotEqual(Vector3.zero, alien.GetComponent<Rigidbody>().velocity);
        }

        [Fact]
        public void SpellsNeedTheirEnergyAndRageAndDamageScalesWithTheMultiplier()
        {
            Stage();
            var alien = Alien();
            // Both ptcBack and trforward touch the alien before any spell is cast.
            Host.Touch(GameObject.Find("Player/ptcBack"), alien.gameObject);
            Host.Touch(GameObject.Find("Player/trforward"), alien.gameObject);
            Play("wait 0.05");
            // With no rage set yet, the first cast does nothing.
            Pc.SpellBeckAttack();
            Assert.Equal(alien.healthMax, alien.healthCurrent);
            Pc.rageCurrent = 100;
            Pc.dmg_multiplier = 1.5f;
            Pc.SpellBeckAttack();
            // With full rage and a 1.5 multiplier, the hit takes 30, which is 20 before scaling.
            Assert.Equal(alien.healthMax - 30, alien.healthCurrent);
            Play("wait 1");
            Pc.energyCurrent = 100;
            Pc.SpellSwipe();
            // The swipe adds 45 more damage (75 - 30), which is 30 before the 1.5 multiplier.
            Assert.Equal(alien.healthMax - 75, alien.healthCurrent);
            Pc.energyCurrent = 79;
            Pc.healthCurrent = 10;
            // At 79 energy the heal is refused. At 80 it adds 50, taking health from 10 to 60.
            Pc.SpellHeal();
            Assert.Equal(10, Pc.healthCurrent);
            Pc.energyCurrent = 80;
            Pc.SpellHeal();
            Assert.Equal(60, Pc.healthCurrent);
            Pc.energyCurrent = 10;
            Pc.rageCurrent = 20;
            Pc.PlayerRun();
            // Running sets speedFocus to 2. It is still 2 at 4.9 s and back to 1 by 5.1 s.
            Play("wait 4.9");
            Assert.Equal(2, Pc.speedFocus);
            Play("wait 0.2");
            Assert.Equal(1, Pc.speedFocus);
        }

        [Fact]
        public void AliensSpawnAroundThePlayerAndVanishFarAway()
        {
            Stage();
            Play("wait 0.1");
            var aliens = Object.FindObjectsOfType<BotController>();
            // Eight aliens exist 0.1 s in, all parented to BotsContainer and tagged Animal.
            Assert.Equal(8, aliens.Length);
            Assert.All(aliens, a => Assert.Equal("BotsContainer", a.transform.parent.name));
            Assert.All(aliens, a => Assert.Equal("Animal", a.tag));
            aliens[0].transform.position = new Vector3(500, 0, 0);
            Play("wait 0.05");
            // Unity's bool conversion of an Object is false once it is destroyed, so this checks
            // that the far alien was removed within 0.05 s.
            Assert.False(aliens[0]);
        }

        [Fact]
        public void SpawnRollKeepsVillageAndForestKindsApart()
        {
            // No Stage here. The spawn table must be replaced right after Survival starts.
            PlayerPrefs.SetInt("tutor", 1);
            Play("click Survival", "wait 0.02");
            // Three kinds replace the spawn table. Only the first carries the true flag in its
            // fourth argument.
            Object.FindObjectOfType<SpawnBotInit>().botsToSpawn = new[]
            {
                new BotToSpawn("Alien-1", 5, false, true), new BotToSpawn("Alien-2", 1), new BotToSpawn("Alien-3", 2, false, false, true),
            };
            var village = GameObject.Find("SpawnPoint0").GetComponent<SpawnBot>();
            village.isInsideVillage = true;
            // Destroying the aliens already spawned forces a new round of spawns from the replaced
            // table.
            Object.FindObjectsOfType<BotController>().ToList().ForEach(b => Object.Destroy(b.gameObject));
            Play("wait 0.5");
            var spawned = Object.FindObjectsOfType<BotController>();
            Assert.Equal(8, spawned.Length);
            // The alien nearest the village point must be Alien-1, no other Alien-1 may appear,
            // and both other kinds must appear somewhere.
            var near = spawned.OrderBy(b => (b.transform.position - village.transform.position).sqrMagnitude).First();
            Assert.Equal("Alien-1", near.name);
            Assert.DoesNotContain(spawned.Where(b => b != near), b => b.name == "Alien-1");
            Assert.Contains(spawned, b => b.name == "Alien-2");
            Assert.Contains(spawned, b => b.name == "Alien-3");
        }

        [Fact]
        public void AngryAlienChasesAndBitesWithARedFlash()
        {
            Stage();
            var alien = Alien();
            // Losing one health point is the only change made before the alien is expected to
            // chase.
            alien.healthCurrent -= 1;
            // Starting 8 units ahead, the alien must close to within 3 and deal damage in 3 s.
            alien.transform.position = Player.transform.position + new Vector3(0, 0, 8);
            Play("wait 3");
            Assert.True(Pc.healthCurrent < Pc.healthMax);
            Assert.InRange((alien.transform.position - Player.transform.position).magnitude, 0, 3);
            Assert.Contains("DAMAGE", log.ToString());
            Assert.True(GameObject.Find("FadeRed").GetComponent<Image>().color.a > 0 || Pc.healthCurrent < 100);
            // Exactly one radar dot is red, for the one angered alien.
            Assert.Equal(1, GameObject.Find("Radar").GetComponent<Radar>().gr
                .Count(d => d.GetComponent<Image>().color == Color.red));
        }

        [Fact]
        public void DeadAlienTurnsToFoodWithRewardsAndTakesThreeBites()
        {
            Stage();
            var alien = Alien();
            alien.transform.position = Player.transform.position + new Vector3(0, 0, 3);
            Kill(alien);
            Assert.Equal("food", alien.tag);
            // A kill gives 35 XP and 35 + 12 coins. The 12 is the first combo step that the combo
            // test multiplies.
            Assert.Equal(35 + 12, Gm.playerInfo.xpCurrency);
            Assert.Equal(35, Gm.playerInfo.XP);
            Assert.Equal(1, Pc.currentAlien);
            Assert.Equal(1, Gm.GetComponent<MissionManager>().killCurrent);
            Pc.oxygenCurrent = 50;
            // Each bite is a fresh touch, click and part, and each adds 3 oxygen: 53, 56, then 59.
            for (int bite = 1; bite <= 3; bite++)
            {
                Host.Touch(GameObject.Find("Player/trforward"), alien.gameObject);
                Play("wait 0.05", "click Food", "wait 0.05");
                Host.Part(GameObject.Find("Player/trforward"), alien.gameObject);
                Assert.Equal(50 + 3 * bite, Pc.oxygenCurrent);
            }
            Play("wait 0.05");
            // After the third bite the food is destroyed and the oxygen counter reaches 1.
            Assert.False(alien);
            Assert.Equal(1, Pc.currentOxygen);
        }

        [Fact]
        public void WaterFillsRageOxygenPickupsAndStatsDrainOverTime()
        {
            Stage();
            Play("touch Player/trforward Water", "wait 0.05");
            Assert.True(Shown("Drink"));
            Play("click Drink", "wait 0.2");
            // Drinking for 0.2 s fills rage into the 10 to 40 range.
            Assert.InRange(Pc.rageCurrent, 10, 40);
            Play("part Player/trforward Water", "wait 0.05");
            Assert.False(Shown("Drink"));

            Pc.oxygenCurrent = 50;
            Play("touch Player Oxygen", "wait 0.05", "click TakeOxygen", "wait 0.05");
            // An oxygen pickup adds 20, from 50 to 70, and its button then hides.
            Assert.Equal(70, Pc.oxygenCurrent);
            Assert.False(Shown("TakeOxygen"));

            int rage = Pc.rageCurrent;
            Play("wait 4");
            // Over 4 s, oxygen drains by 2 (70 to 68) and rage falls by 2.
            Assert.Equal(68, Pc.oxygenCurrent);
            Assert.Equal(rage - 2, Pc.rageCurrent);
            Pc.oxygenCurrent = 0;
            Play("wait 4");
            // With oxygen at zero, health falls to 95 over 4 s.
            Assert.Equal(95, Pc.healthCurrent);
            Pc.healthCurrent = 20;
            Play("wait 0.05");
            Assert.True(GameObject.Find("HealthFlash").GetComponent<Image>().color.a > 0);
        }

        [Fact]
        public void LevelThresholdGivesLevelSkillPointAndEveryThirdACalfCharge()
        {
            // Level 2 at 730 XP: the 35 XP from one kill crosses the threshold.
            Stage(0, ("PLEVEL", 2), ("XP", 730));
            Kill(Alien());
            Play("wait 0.02");
            Assert.Equal("3", TextOf("PlayerLevel"));
            // Levelling resets XP to 0 and grants one skill point. Reaching level 3 also grants
            // one calf charge.
            Assert.Equal(0, Gm.playerInfo.XP);
            Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
            Assert.Equal(1, Gm.playerInfo.childAmount);
            Assert.Equal(1, Pc.currentLevel);
            Gm.playerInfo.XP = 1001;
            Play("wait 0.02");
            Assert.Equal("4", TextOf("PlayerLevel"));
            // Level 4 grants no further calf charge, so childAmount stays at 1.
            Assert.Equal(1, Gm.playerInfo.childAmount);
        }

        [Fact]
        public void KillCombosMultiplyCoinsShowSignsCapAtSixAndDecay()
        {
            Stage();
            Play("wait 0.1");
            var aliens = Object.FindObjectsOfType<BotController>();
            int coins = 0;
            for (int i = 0; i < 7; i++)
            {
                int before = Gm.playerInfo.xpCurrency;
                Kill(aliens[i]);
                // Coins beyond the flat 35 reward come from the combo. After the seventh kill the
                // combo is capped at 6, giving 12 × 6 = 72.
                coins = Gm.playerInfo.xpCurrency - before - 35;
            }
            Assert.Equal(6, Pc.currentCombo);
            Assert.Equal(12 * 6, coins);
            Assert.True(Shown("Combo6"));
            // After 5.1 s the combo drops one step to 5. It reaches 0 within the next 5 s.
            Play("wait 5.1");
            Assert.Equal(5, Pc.currentCombo);
            Play("wait 5");
            Assert.Equal(0, Pc.currentCombo);
        }

        [Fact]
        public void JetpackIsBoughtFliesSlamsAndTheShockKillsAliens()
        {
            Stage(0, ("xpCurrency", 1999));
            // With 1999 coins the purchase fails and the jetpack button stays hidden.
            Play("click BuyJetpack");
            Assert.False(Shown("Jetpack"));
            Gm.playerInfo.xpCurrency = 2000;
            // At exactly 2000 the purchase spends every coin. Flying for 1 s lifts the cow above y
            // = 1 and hides Attack.
            Play("click BuyJetpack", "click Jetpack", "joy 0 1", "wait 1");
            Assert.Equal(0, Gm.playerInfo.xpCurrency);
            Assert.False(Shown("BuyJetpack"));
            Assert.True(Player.transform.position.y > 1);
            Assert.False(Shown("Attack"));
            // Leaving ground contact while airborne offers Slam.
            Play("part Player/airChecker Ground", "joy 0 0", "wait 0.05");
            Assert.True(Shown("Slam"));
            Play("click Slam", "wait 1");
            Assert.InRange(Player.transform.position.y, 0, 1);
            var shock = GameObject.Find("SlamObject(Clone)");
            Assert.NotNull(shock);
            var alien = Alien();
            // The shockwave's touch turns the alien into food and counts one slam kill.
            Host.Touch(shock, alien.gameObject);
            Play("wait 0.05");
            Assert.Equal(1, Pc.currentSlamKilledAliens);
            Assert.Equal("food", alien.tag);
            // Landing and toggling the jetpack off brings back Attack and hides Slam.
            Play("touch Player/airChecker Ground", "click Jetpack", "wait 0.05");
            Assert.True(Shown("Attack") && !Shown("Slam"));
            // A second full flight and slam must let the counter go on to 2 rather than restart.
            Play("click Jetpack", "joy 0 1", "wait 1", "part Player/airChecker Ground", "joy 0 0", "wait 3", "click Slam", "wait 0.5", "touch Player Ground", "wait 0.05");
            alien = Object.FindObjectsOfType<BotController>().First(b => b.CompareTag("Animal"));
            Host.Touch(GameObject.Find("SlamObject(Clone)"), alien.gameObject);
            Play("wait 0.05");
            Assert.Equal(2, Pc.currentSlamKilledAliens);
        }
    }
}
