/*
 * Checks the shops and upgrade screens: hats, trails, skins with a custom texture and colour, stat
 * upgrades, level-gated skills and skill points. Each test seeds coins and other saved values
 * through Stage, clicks through the UI with Play, and asserts on prices shown as text, coins left,
 * PlayerPrefs keys and which buttons are visible. Several prices are checked by failing one coin
 * short and then succeeding at the exact amount. Some tests restart the game to see that a
 * purchase is still there afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopTests : Game
    {
        [Fact]
        public void HatIsBoughtAtItsExactPriceNotOneCoinShortAndOnlyOneHatIsWorn()
        {
            Stage(0, ("xpCurrency", 299));
            Play("click HatsShopButton", "wait 0.2");
            // Opening the hat shop pauses time, hides the joystick and moves the main camera to
            // within 10 units of hatsShopCam.
            Assert.Equal(0, Time.timeScale);
            Assert.False(Shown("Single Joystick"));
            Assert.True((Camera.main.transform.position - GameObject.Find("hatsShopCam").transform.position).magnitude < 10);
            Play("click NextHat");
            Assert.Equal("300", TextOf("HatPrice"));
            // At 299 coins against a price of 300, the purchase is refused and Buy stays shown.
            Play("click BuyHat");
            Assert.Equal(299, Gm.playerInfo.xpCurrency);
            Assert.True(Shown("BuyHat"));
            Gm.playerInfo.xpCurrency = 300;
            Play("click BuyHat");
            Assert.Equal(0, Gm.playerInfo.xpCurrency);
            Assert.True(Shown("SelectHat") && !Shown("BuyHat"));
            Assert.Equal(1, PlayerPrefs.GetInt("selectedHat"));
            // After buying, exactly one hat object is active.
            Assert.Equal(new[] { "Hat1" }, CustomizeController.instance.availableHats.Where(h => h.activeSelf).Select(h => h.name));
            Play("click NextHat", "click CloseHatsShop", "wait 0.05");
            // Browsing past the bought hat and closing keeps hat index 1, the saved selection,
            // worn.
            Assert.True(CustomizeController.instance.availableHats[1].activeSelf);
            Assert.True(Shown("Single Joystick") && Camera.main.GetComponent<SmoothFollow>().enabled);
            Assert.Equal(1, Time.timeScale);
            Play("click HatsShopButton", "wait 0.2");
            // Reopening the shop must again turn off the joystick and camera following, not only
            // the first time.
            Assert.False(Shown("Single Joystick") || Camera.main.GetComponent<SmoothFollow>().enabled);
            Assert.True((Camera.main.transform.position - GameObject.Find("hatsShopCam").transform.position).magnitude < 10);
        }

        [Fact]
        public void TrailIsBrowsedBoughtAndSelected()
        {
            Stage(0, ("xpCurrency", 500));
            Play("click TrailsShopButton", "click NextTrail");
            Assert.Equal("500", TextOf("TrailPrice"));
            // Pressing NextTrail previews trail 1 before it is bought.
            Assert.True(CustomizeController.instance.availableTrails[1].activeSelf);
            Play("click BuyTrail");
            // A purchase is saved per trail index and selected at once, both in the game state and
            // on the cow.
            Assert.Equal(1, PlayerPrefs.GetInt("boughtTrail_1"));
            Assert.Equal(1, Gm.selectedTrail);
            Assert.True(Shown("SelectTrail"));
            Assert.Equal(1, Pc.currentRocketTrailType);
            Play("click PrevTrail", "click CloseTrailsShop");
            // Browsing back before closing does not change the selected trail.
            Assert.Equal(1, CustomizeController.instance.selectedJetpackTrail);
        }

        [Fact]
        public void SkinsAreBoughtOrSelectedAndTextureAndColourAreBought()
        {
            Stage(0, ("xpCurrency", 1000));
            Play("click SkinsButton");
            Assert.Equal("2500", TextOf("SkinPrice2"));
            Play("click Skin1");
            // Skin 1 takes all 1000 coins and puts texture 1 on the first skin renderer.
            Assert.Equal(0, Gm.playerInfo.xpCurrency);
            Assert.Equal(1, PlayerPrefs.GetInt("boughtSkin_1"));
            Assert.False(Shown("SkinPriceTag1"));
            var body = CustomizeController.instance.skinChangeRenderers[0].material;
            Assert.Same(Gm.textures[1], body.mainTexture);
            Play("click Skin2");
            // Skin 2 costs 2500, so at 0 coins clicking it leaves skin 1 selected.
            Assert.Equal(1, Gm.selectedSkin);
            Play("click Skin0");
            Assert.Equal(0, PlayerPrefs.GetInt("selectedSkin"));

            Gm.playerInfo.xpCurrency = 900;
            var view = Object.FindObjectOfType<viewBuy>();
            // The custom texture costs 700 (900 to 200). The saved coin count drops at once, and
            // the coin icon hides.
            Play("click BuyTexture");
            Assert.Same(view.textureArray[0], view.horseView.mainTexture);
            Assert.False(Shown("CustomSkinCoin"));
            Assert.Equal(200, PlayerPrefs.GetInt("xpCurrency"));
            // The colour takes the remaining 200 and copies the picker's colour onto the view.
            Play("click BuyColor");
            Assert.Equal(0, PlayerPrefs.GetInt("xpCurrency"));
            Assert.Equal(view.colorPicker.color, view.horseView.color);
            view.colorPicker.color = Color.green;
            // Resetting after changing the picker copies the view's colour back into both
            // colorPicker and cP.
            Play("click ResetColor");
            Assert.Equal(view.horseView.color, view.colorPicker.color);
            Assert.Equal(view.horseView.color, view.cP.color);
            // After a restart, opening skins and pressing BuyTexture again shows the bought
            // texture, and coins stay at 0.
            Play("click CloseSkins", "click Pause", "click Restart", "wait 0.1", "click SkinsButton", "wait 0.05", "click BuyTexture");
            view = Object.FindObjectOfType<viewBuy>();
            Assert.Same(view.textureArray[0], view.horseView.mainTexture);
            Assert.Equal(0, Gm.playerInfo.xpCurrency);
        }

        [Fact]
        public void UpgradesRaiseTheStatWithRisingPricesUntilTheCap()
        {
            // 149 coins: enough for one hp upgrade at 50 but not the next at 100.
            Stage(0, ("xpCurrency", 149), ("horn", 1));
            Play("click UpgradesButton", "wait 0.05");
            Assert.Equal("50", TextOf("hpPrice"));
            Play("click hpButtonUpgrade", "wait 0.05");
            // One hp level doubles both max and current health to 200, with the damage multiplier
            // at 2.
            Assert.Equal(200, Pc.healthMax);
            Assert.Equal(200, Pc.healthCurrent);
            Assert.Equal(2, Pc.dmg_multiplier);
            Assert.Equal("100", TextOf("hpPrice"));
            Assert.Equal(0.1f, GameObject.Find("hpBar").GetComponent<Image>().fillAmount, 3);
            Play("click hpButtonUpgrade");
            // At 99 coins the 100-coin hp step is refused.
            Assert.Equal(99, Gm.playerInfo.xpCurrency);
            // Together these two buttons take only 50 of the 99 coins, leaving 49 on the label.
            Play("click wtButtonUpgrade", "click agButtonUpgrade", "wait 0.05");
            Assert.Equal(200, Pc.rageMax);
            Assert.Equal(100, Pc.energyMax);
            Assert.Equal("49", TextOf("UpgradesCoins"));
        }

        [Fact]
        public void MaxedUpgradeSaysBoughtAndItsButtonIsHidden()
        {
            // Food level 10 is treated as maxed: its button is hidden and the label reads
            // "bought".
            Stage(0, ("xpCurrency", 5000), ("foodLvl", 10));
            Play("click UpgradesButton", "wait 0.05");
            Assert.False(Shown("fdButtonUpgrade"));
            Assert.Equal("bought", GameObject.Find("GameManager").GetComponent<UpgradeManager>().foodCountText.text);
            Assert.Equal(1100, Pc.oxygenMax);
            Assert.True(Shown("hpButtonUpgrade"));
        }

        [Fact]
        public void HealSkillOpensAndSellsFromLevelFive()
        {
            Stage(0, ("xpCurrency", 8000), ("PLEVEL", 4));
            Play("click UpgradesButton", "wait 0.05");
            // At level 4 Heal is closed, and neither skill click spends coins.
            Assert.True(Shown("HealClosed") && !Shown("HealOpen"));
            Play("click HealSkill", "click SwipeSkill");
            Assert.Equal(8000, Gm.playerInfo.xpCurrency);
            Gm.playerInfo.PLEVEL = 5;
            Play("wait 0.05");
            Assert.True(Shown("HealOpen") && !Shown("HealClosed"));
            Play("click HealSkill", "click SwipeSkill", "click SearchSkill", "click CloseUpgrades");
            // At level 5 the two buys cost all 8000 coins together, so Search can no longer be
            // bought.
            Assert.Equal(8000 - 1000 - 7000, Gm.playerInfo.xpCurrency);
            Assert.True(Shown("Heal") && Shown("Swipe") && !Shown("Search"));
            Assert.Equal(1, PlayerPrefs.GetInt("skillHeal"));
        }

        [Fact]
        public void SkillPointsBuySkillsAndCoinsBuyExperience()
        {
            Stage(0, ("AvailableSkillPoints", 1), ("xpCurrency", 150));
            Play("click SkillPointsButton");
            Assert.Equal("Available Skill Points (SP): 1", TextOf("AvailableSP"));
            Assert.True(Clickable("UpgradeDamage"));
            // The first damage level costs the one available point. The next shows a cost of 2, so
            // the button locks.
            Play("click UpgradeDamage");
            Assert.Equal(1, PlayerPrefs.GetInt("Skill_0_lvl"));
            Assert.Equal("Available Skill Points (SP): 0", TextOf("AvailableSP"));
            Assert.Equal("2 SP", TextOf("UpgradeDamageCost"));
            Assert.False(Clickable("UpgradeDamage"));
            Assert.Equal(1.1f, Pc.dmg_multiplier, 4);
            Play("click BuyExp");
            // Buying XP for 150 coins gives 200 XP and leaves the damage multiplier alone. A
            // second buy with 0 coins is refused.
            Assert.Equal(1.1f, Pc.dmg_multiplier, 4);
            Assert.Equal(200, Gm.playerInfo.XP);
            Assert.Equal(0, Gm.playerInfo.xpCurrency);
            Play("click BuyExp");
            Assert.Equal(200, Gm.playerInfo.XP);
            Play("click LevelUp", "click Reward");
            // The level-up reward leaves 500 coins in the saved count.
            Assert.Equal(500, PlayerPrefs.GetInt("xpCurrency"));
            Play("click UpgradeHerd");
            Assert.Equal(1, PlayerPrefs.GetInt("allyAmount"));
            Assert.Equal("1", TextOf("HerdMax"));

            Play("click CloseSkillPoints");
            // 5000 XP earns another skill point, which the speed upgrade then spends.
            Gm.playerInfo.XP = 5000;
            Play("wait 0.05", "click SkillPointsButton");
            Assert.Equal("Available Skill Points (SP): 1", TextOf("AvailableSP"));
            Play("click UpgradeSpeed", "click CloseSkillPoints", "click Pause", "click Restart", "wait 0.1", "joy 0 1", "wait 1");
            // After the restart, one second of forward stick must end between z 15.5 and 16.
            Assert.InRange(Player.transform.position.z, 15.5f, 16);
        }
    }
}
