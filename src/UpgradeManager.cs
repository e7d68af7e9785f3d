/*
 * Stat upgrade and skill shop stored in PlayerPrefs. Awake loads the four stat levels and the
 * skill flags and shows the buttons of skills already bought; Update redraws level bars, costs and
 * Heal availability every frame. UpgradeButton, called with a short code, spends xpCurrency and
 * raises a level or sets a skill flag. SavePP then writes everything back and recomputes the
 * PlayerController maxima from the stored levels. Stat levels run from 0 to 10; at 10 the cost
 * label reads "bought" and CheckUpgradesButtons hides that stat's button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour
{
    //private
    private GameManager gm;

    //upgrade's bars
    public Image barHealthUpgrade;
    public Image barWaterUpgrade;
    public Image barAgilityUpgrade;
    public Image barFoodUpgrade;

    //lvls
    public int healthLvl, agilityLvl, foodLvl, waterLvl;

    //count to upgrade
    public int healthCount, waterCount, agilityCount, foodCount;

    // count texts 
    public Text healthCountText, waterCountText, agilityCountText, foodCountText;
    //skills lvl
    private int skillHeal;
    /// <summary>
    /// Like skillHeal above, these flags hold 0 for not owned and 1 for owned; only an exact 1
    /// shows a skill's buttons and release icon.
    /// </summary>
    private int skillSwipe;
    private int skillSearch;
    private int Horn;

    //skill buttons on|off
    public GameObject btnHeal, btnGameHeal, btnSwipe, btnSearch, btnHealClose, btnSwipeClose, btnSearchClose, btnHornClose, btnHealOpen, btnSwipeOpen, btnSearchOpen, btnHornOpen;

    //xp icons and values
    public GameObject[] PlayerCoinBars;

    //cost icons and release icons
    public GameObject[] SkillsCostTexts, SkillsCostIcons, SkillsReleaseIcons;

    private void Awake()
    {
        // GameManager must sit on this same object. Loading in Awake sets levels and buttons
        // before this component's Start runs CheckUpgradesButtons.
        gm = GetComponent<GameManager>();
        LoadPP();
    }

    private void Start()
    {
        CheckUpgradesButtons();
    }


    private void LoadPP()
    {
        // GetInt returns 0 for keys never saved, so a first run starts at level 0 with no skills.
        healthLvl = PlayerPrefs.GetInt("healthLvl");
        agilityLvl = PlayerPrefs.GetInt("agilityLvl");
        foodLvl = PlayerPrefs.GetInt("foodLvl");
        waterLvl = PlayerPrefs.GetInt("waterLvl");

        skillHeal = PlayerPrefs.GetInt("skillHeal");
        skillSwipe = PlayerPrefs.GetInt("skillSwipe");
        skillSearch = PlayerPrefs.GetInt("skillSearch");
        Horn = PlayerPrefs.GetInt("horn");

        if (skillHeal == 1)
        {
            btnGameHeal.SetActive(true);
            btnHeal.SetActive(true);
            btnHealClose.SetActive(false);
        }

        if (skillSwipe == 1)
        {
            btnSwipe.SetActive(true);
        }

        if (skillSearch == 1)
        {
            btnSearch.SetActive(true);
        }

        SkillsCostTextDisabler();
    }

    public void SavePP()
    {
        PlayerPrefs.SetInt("healthLvl", healthLvl);
        PlayerPrefs.SetInt("agilityLvl", agilityLvl);
        PlayerPrefs.SetInt("foodLvl", foodLvl);
        PlayerPrefs.SetInt("waterLvl", waterLvl);

        // Maxima come from the values just stored: 100 plus 100 per level, so level 3 gives 400
        // and level 10 gives 1100. Water sets rageMax, food sets oxygenMax and agility sets
        // energyMax.
        GetComponent<PlayerController>().healthMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("healthLvl"));
        GetComponent<PlayerController>().rageMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("waterLvl"));
        GetComponent<PlayerController>().oxygenMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("foodLvl"));
        GetComponent<PlayerController>().energyMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("agilityLvl"));

        // The multiplier is (1 + Skill_0_lvl / 10) * (1 + horn); e.g. Skill_0_lvl 2 and horn 1
        // give 1.2 * 2 = 2.4.
        GetComponent<PlayerController>().dmg_multiplier = (1 + PlayerPrefs.GetInt("Skill_0_lvl") / 10f) * (1 +
            PlayerPrefs.GetInt("horn", 0));

        PlayerPrefs.SetInt("skillHeal", skillHeal);
        PlayerPrefs.SetInt("skillSwipe", skillSwipe);
        PlayerPrefs.SetInt("skillSearch", skillSearch);
        PlayerPrefs.SetInt("horn", Horn);

        // The currency is written in the same save, so a purchase keeps its deduction.
        PlayerPrefs.SetInt("xpCurrency", gm.playerInfo.xpCurrency);

        PlayerPrefs.Save();
    }



    // Update is called once per frame
    void Update()
    {
        // Runs every frame. The Heal entry shows as open from player level 5, when it can be bought.
        if (GetComponent<GameManager>().playerInfo.PLEVEL >= 5)
        {
            btnHealOpen.SetActive(true);
            btnHealClose.SetActive(false);
        }
        else
        {
            btnHealOpen.SetActive(false);
            btnHealClose.SetActive(true);
        }

            


        // Upgrades bars synchronization
        barHealthUpgrade.fillAmount = healthLvl / 10f;
        // Each level fills a tenth of its bar, so level 10 fills it.
        barWaterUpgrade.fillAmount = waterLvl / 10f;
        barAgilityUpgrade.fillAmount = agilityLvl / 10f;
        barFoodUpgrade.fillAmount = foodLvl / 10f;

        // Upgrades count
        healthCount = 50 + 50 * healthLvl;
        // The cost is 50 plus 50 per current level, e.g. level 3 costs 200 to reach level 4. It is
        // recomputed every frame, and UpgradeButton charges the latest value.
        waterCount = 50 + 50 * waterLvl;
        agilityCount = 50 + 50 * agilityLvl;
        foodCount = 50 + 50 * foodLvl;

        // At level 10 the label shows "bought" instead of a cost that UpgradeButton would refuse
        // to charge.
        if (healthLvl < 10)
        {
            healthCountText.text = healthCount.ToString();
        }
        else
        {
            healthCountText.text = "bought";
        }
        if (waterLvl < 10)
        {
            waterCountText.text = waterCount.ToString();
        }
        else
        {
            waterCountText.text = "bought";
        }
        if (agilityLvl < 10)
        {
            agilityCountText.text = agilityCount.ToString();
        }
        else
        {
            agilityCountText.text = "bought";
        }
        if (foodLvl < 10)
        {
            foodCountText.text = foodCount.ToString();
        }
        else
        {
            foodCountText.text = "bought";
        }
    }

    /// <summary>
    /// Array indexes 0 to 3 follow Heal, Swipe, Search and Horn. Each owned skill hides its cost
    /// parts and shows its release icon, but Heal keeps its cost text and Horn only hides its text.
    /// A flag of 0 re-shows nothing.
    /// </summary>
    private void SkillsCostTextDisabler()
    {
        // Skills cost text disabler
        if (skillHeal == 1)
        {
            SkillsCostIcons[0].SetActive(false);
            SkillsReleaseIcons[0].SetActive(true);
        }
        if (skillSwipe == 1)
        {
            SkillsCostTexts[1].SetActive(false);
            SkillsCostIcons[1].SetActive(false);
            SkillsReleaseIcons[1].SetActive(true);
        }
        if (skillSearch == 1)
        {
            SkillsCostTexts[2].SetActive(false);
            SkillsCostIcons[2].SetActive(false);
            SkillsReleaseIcons[2].SetActive(true);
        }
        if (Horn == 1)
        {
            SkillsCostTexts[3].SetActive(false);
        }
    }

    public void CheckUpgradesButtons()
    {
        if (healthLvl >= 10)
        {
            // GameObject.Find returns only active objects, so once a button is hidden, later calls
            // get null and skip it.
            GameObject go = GameObject.Find("hpButtonUpgrade");
            if (go != null)
                go.SetActive(false);
        }

        if (waterLvl >= 10)
        {
            GameObject go = GameObject.Find("wtButtonUpgrade");
            if (go != null)
                go.SetActive(false);
        }

        if (agilityLvl >= 10)
        {
            GameObject go = GameObject.Find("agButtonUpgrade");
            if (go != null)
                go.SetActive(false);
        }

        if (foodLvl >= 10)
        {
            GameObject go = GameObject.Find("fdButtonUpgrade");
            if (go != null)
                go.SetActive(false);
        }
    }

    /// <summary>
    /// varName picks the action. hp, wt, ag and fd raise a stat, and s1, s2 and s3 buy Heal, Swipe
    /// and Search. Any other value changes nothing but still refreshes the buttons at the end.
    /// </summary>
    public void UpgradeButton(string varName)
    {
        // Upgrade button
        if (varName == "hp")
        {
            if (healthLvl < 10)
            {
                // Compares against the cost from the last Update, e.g. 150 at level 2. Too little
                // currency leaves everything unchanged.
                if (gm.playerInfo.xpCurrency >= healthCount)
                {
                    gm.playerInfo.xpCurrency -= healthCount;
                    healthLvl++;
                    SavePP();

                    // SavePP has already raised healthMax, so health refills to the new maximum. A
                    // water upgrade refills nothing.
                    GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;
                }
            }
        }

        if (varName == "wt")
        {
            if (waterLvl < 10)
            {
                if (gm.playerInfo.xpCurrency >= waterCount)
                {
                    gm.playerInfo.xpCurrency -= waterCount;
                    waterLvl++;
                    SavePP();
                }
            }
        }

        if (varName == "ag")
        {
            if (agilityLvl < 10)
            {
                if (gm.playerInfo.xpCurrency >= agilityCount)
                {
                    gm.playerInfo.xpCurrency -= agilityCount;
                    agilityLvl++;
                    SavePP();

                    GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;
                }
            }
        }
        if (varName == "fd")
        {
            if (foodLvl < 10)
            {
                if (gm.playerInfo.xpCurrency >= foodCount)
                {
                    gm.playerInfo.xpCurrency -= foodCount;
                    foodLvl++;
                    SavePP();

                    GetComponent<PlayerController>().oxygenCurrent = GetComponent<PlayerController>().oxygenMax;

                }
            }
        }



        //skill
        if (varName == "s1")
        {
            // Skills need player level 5 and cost 1000 for Heal, 7000 for Swipe or 3000 for
            // Search. A skill already owned is not charged again.
            if (gm.playerInfo.PLEVEL >= 5)
            {
                if (skillHeal == 0)
                {
                    if (gm.playerInfo.xpCurrency >= 1000)
                    {
                        gm.playerInfo.xpCurrency -= 1000;
                        skillHeal = 1;
                        btnGameHeal.SetActive(true);
                        btnHeal.SetActive(true);
                        SavePP();
                    }
                }
            }
        }
        if (varName == "s2")
        {
            if (gm.playerInfo.PLEVEL >= 5)
            {
                if (skillSwipe == 0)
                {
                    if (gm.playerInfo.xpCurrency >= 7000)
                    {
                        gm.playerInfo.xpCurrency -= 7000;
                        skillSwipe = 1;
                        btnSwipe.SetActive(true);
                        SavePP();
                    }
                }
            }
        }
        if (varName == "s3")
        {
            if (gm.playerInfo.PLEVEL >= 5)
            {
                if (skillSearch == 0)
                {
                    if (gm.playerInfo.xpCurrency >= 3000)
                    {
                        gm.playerInfo.xpCurrency -= 3000;
                        skillSearch = 1;
                        btnSearch.SetActive(true);
                        SavePP();
                    }
                }
            }
        }

        // Runs after every call, so a stat that just reached 10 loses its button and a bought
        // skill hides its cost.
        CheckUpgradesButtons();
        SkillsCostTextDisabler();
    }

}
