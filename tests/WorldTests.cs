/*
 * Exercises world systems: recruiting a neutral cow and breeding a calf, side missions, water
 * slowing the cow, allies and aliens, the radar's dot colours, day-night lighting with
 * distance-based tree activation, ragdoll impacts and the analytics event list. Tests mix Play
 * scripts with single Host.Frame steps where exact per-frame distances are compared, and read both
 * scene objects and saved player info.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class WorldTests : Game
    {
        [Fact]
        public void NeutralCowJoinsTheHerdFollowsAndAFemaleAllyGivesACalf()
        {
            Stage(0, ("allyAmount", 1), ("childAmount", 1));
            var cow = GameObject.Find("Cow2");
            Play("touch Player/neutralToAlly Cow2", "wait 0.05", "click GetAlly");
            // Recruiting spends the one ally point, retags the cow as ally and hides the button.
            Assert.Equal("ally", cow.tag);
            Assert.Equal(1, Gm.playerInfo.MyAlly);
            Assert.Equal(0, Gm.playerInfo.allyAmount);
            Assert.False(Shown("GetAlly"));
            // A second contact with the now-allied cow uses the calf charge: a calf spawns and the
            // fade image turns on.
            Play("part Player/neutralToAlly Cow2", "wait 0.5", "touch Player/neutralToAlly Cow2", "wait 0.05", "click GetAlly");
            var calf = GameObject.Find("Calf(Clone)");
            Assert.NotNull(calf);
            Assert.Equal(0, Gm.playerInfo.childAmount);
            Assert.Equal(1, Gm.playerInfo.MyChildren);
            Assert.True(GameObject.Find("FadeToSex").GetComponent<Image>().enabled);
            Play("part Player/neutralToAlly Cow2", "joy 0 1", "wait 3", "joy 0 0", "wait 3");
            // After walking 3 s and standing 3 s, both ally and calf are within 9 units of the
            // cow.
            Assert.InRange((cow.transform.position - Player.transform.position).magnitude, 0, 9);
            Assert.InRange((calf.transform.position - Player.transform.position).magnitude, 0, 9);
            Assert.Equal(0.6f, calf.transform.localScale.x, 3);
            Assert.False(GameObject.Find("FadeToSex").GetComponent<Image>().enabled);
            Play("touch Player/neutralToAlly Cow1", "wait 0.05");
            Assert.False(Shown("GetAlly"));
            // With no ally points left, a new cow offers no button and shows this hint instead.
            Assert.Equal("Increase your herd points to recruit new two-headed cow", TextOf("AllyCanvas(Clone)/textLvl"));
        }

        [Fact]
        public void SideMissionIsTakenCountedAndPaid()
        {
            Stage();
            var missions = Gm.GetComponent<MissionManager>();
            Play("click MissionButton", "wait 0.02");
            // myMisId 1 is counted in collected objects; any other id is counted in kills.
            int max = missions.myMisId == 1 ? missions.objectMax : missions.killMax;
            Assert.Equal(missions.myMisId == 1 ? "Collected " + max + " objects" : "Defent " + max + " aliens", TextOf("MissionText"));
            // The reward is 100 per object or 125 per kill, so a 5-kill mission shows 625.
            Assert.Equal((missions.myMisId == 1 ? max * 100 : max * 125).ToString(), TextOf("MissionReward"));
            Assert.Equal("0/" + max, TextOf("MissionProgress"));
            // One kill or one oxygen pickup, matching the mission type, moves progress to 1.
            if (missions.myMisId == 2) Kill(Alien());
            else Play("touch Player Oxygen", "wait 0.05", "click TakeOxygen");
            Play("wait 0.02");
            Assert.Equal("1/" + max, TextOf("MissionProgress"));
            // Both counters are set to max, so either mission type completes.
            missions.objectCurrent = missions.killCurrent = max;
            int coins = Gm.playerInfo.xpCurrency, xp = Gm.playerInfo.XP;
            Play("wait 0.02");
            Assert.Equal("No task", TextOf("MissionText"));
            // Completion adds misCount to both coins and XP and clears the mission text.
            Assert.Equal(coins + missions.misCount, Gm.playerInfo.xpCurrency);
            Assert.Equal(xp + missions.misCount, Gm.playerInfo.XP);
            Kill(Alien());
            Play("touch Player Oxygen", "wait 0.05", "click TakeOxygen", "click MissionButton", "wait 0.02");
            // A new mission starts at zero after the kill and pickup made above.
            Assert.StartsWith("0/", TextOf("MissionProgress"));
        }

        [Fact]
        public void WaterSlowsTheCowAlliesAndAliens()
        {
            Stage(0, ("Skill_1_lvl", 5));
            var alien = Alien();
            var extrusion = alien.transform.Find("WaterExtrusion").gameObject;
            Host.Touch(extrusion, GameObject.Find("Water"));
            // Aliens reroll their gait every 12th frame: both steps are taken between two rolls.
            do Host.Frame(1f / 60); while (Time.frameCount % 12 != 0);
            var at = alien.transform.position;
            Host.Frame(1f / 60);
            float slow = (alien.transform.position - at).magnitude;
            Host.Part(extrusion, GameObject.Find("Water"));
            at = alien.transform.position;
            Host.Frame(1f / 60);
            Assert.True(slow > 0);
            // In water the alien moves half as far per frame as out of it.
            Assert.Equal(2 * slow, (alien.transform.position - at).magnitude, 4);

            Play("joy 0 0.5", "wait 1");
            float dry = Player.transform.position.z;
            Play("touch Player/WaterExtrusion Water", "wait 1");
            float inWater = Player.transform.position.z - dry;
            Play("part Player/WaterExtrusion Water", "wait 1");
            // After leaving the water, one second covers the same distance as the first dry
            // second.
            Assert.Equal(dry, Player.transform.position.z - dry - inWater, 1);
            // In water the cow covers 8.75 / 12.5 = 0.7 of its dry distance.
            Assert.Equal(dry * 8.75f / 12.5f, inWater, 1);

            Host.Touch(GameObject.Find("Cow1/WaterExtrusion"), GameObject.Find("Water"));
            Play("wait 0.05");
            // Every animation state of the wading ally runs at half speed.
            Assert.All(GameObject.Find("Cow1").GetComponent<allyScript>().anim.Cast<AnimationState>(), s => Assert.Equal(0.5f, s.speed));

            // Sunk over 2 below the surface, the ray misses and the last surface height is kept.
            GameObject.Find("Water").transform.position = new Vector3(20, 9.5f, 0);
            alien.transform.position = new Vector3(20, 9.5f, 0);
            Host.Touch(extrusion, GameObject.Find("Water"));
            Play("wait 0.25");
            // The first probe over the moved water records a surface height of 10.
            Assert.Equal(10, extrusion.GetComponent<WaterExtrusion>().yPos, 3);
            alien.transform.position = new Vector3(20, 5.5f, 0);
            Play("wait 0.25");
            Assert.Equal(10, extrusion.GetComponent<WaterExtrusion>().yPos, 3);
        }

        [Fact]
        public void RadarShowsAnAngryAlienRedAndACalmOneYellow()
        {
            Stage();
            var aliens = Object.FindObjectsOfType<BotController>();
            aliens[0].transform.position = Player.transform.position + new Vector3(20, 0, 20);
            aliens[1].transform.position = Player.transform.position + new Vector3(-20, 0, 20);
            aliens[1].healthCurrent -= 1;
            Play("wait 0.05");
            var dots = GameObject.Find("Radar").GetComponent<Radar>().gr.Select(d => d.GetComponent<Image>().color).ToList();
            // Only the alien with lowered health shows red.
            Assert.Equal(1, dots.Count(c => c == Color.red));
            // 4950 is a squared distance, about 70.4 units. The radar has 60 dots: one per nearby
            // animal, and the rest fully transparent.
            int near = Pc.animals.Count(a => a && (a.transform.position - Player.transform.position).sqrMagnitude < 4950);
            Assert.Equal(near - 1, dots.Count(c => c == Color.yellow));
            Assert.Equal(60 - near, dots.Count(c => c.a == 0));
        }

        [Fact]
        public void DayAndNightDistanceActivationAndRagdollImpacts()
        {
            Stage();
            Play("wait 1");
            // Ambient intensity follows 1 + 0.3·cos(0.1·t). At t = 1 that is about 1.2985.
            Assert.Equal(1 + Mathf.Cos(Time.time * 0.1f) * 0.3f, RenderSettings.ambientIntensity, 4);
            Assert.True(Shown("Tree0") && Shown("Tree1") && !Shown("Tree2"));
            Player.transform.position = new Vector3(10, 0, 280);
            Play("wait 0.5");
            // Moving to z = 280 activates the far tree and deactivates the near one.
            Assert.True(Shown("Tree2") && !Shown("Tree0"));

            var ragdoll = GameObject.Find("Ragdoll");
            Assert.All(ragdoll.GetComponentsInChildren<Rigidbody>(), r => Assert.True(r.isKinematic));
            Play("key Space", "wait 0.05");
            // Space turns the ragdoll physical: every rigidbody becomes non-kinematic and the
            // animator is disabled.
            Assert.All(ragdoll.GetComponentsInChildren<Rigidbody>(), r => Assert.False(r.isKinematic));
            Assert.False(ragdoll.GetComponent<Animator>().enabled);
            Play("touch Ragdoll/Arm Ground 0 -6.4 0", "touch Ragdoll/Leg Ground 0 -3 0", "touch Ragdoll/Arm Ragdoll/Head 0 -9 0", "wait 0.05");
            Assert.Contains("Arm collided with Ground, giving score 600", log.ToString());
            // Only the arm's 6.4 hit on the ground is logged. The softer leg hit and the hit
            // against the head log nothing.
            Assert.DoesNotContain("Leg collided", log.ToString());
            Assert.DoesNotContain("collided with Head", log.ToString());
        }

        [Fact]
        public void AnalyticsRecordTheEventsTheGameSends()
        {
            Stage(0, ("XP", 501), ("AvailableSkillPoints", 1), ("xpCurrency", 150), ("allyAmount", 1));
            Play("wait 0.05", "click SkillPointsButton", "click UpgradeDamage", "click BuyExp", "click CloseSkillPoints");
            Play("touch Player/neutralToAlly Cow1", "wait 0.05", "click GetAlly");
            // The events must be recorded in this exact order: level-up from 501 XP, skill
            // upgrade, XP purchase, then recruitment.
            Assert.Equal(new[] { "Player reached level =2", "Player upgraded skill=0", "Buy Exp for money", "Player and two-headed cow are good friends now" },
                Object.FindObjectOfType<LANRIDORFlurry>().events);
        }
    }
}
