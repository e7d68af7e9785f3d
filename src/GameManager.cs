/*
 * Runs one gameplay scene. In Awake it loads saved progress, upgrade levels and shop purchases
 * from PlayerPrefs into playerInfo and into the PlayerController on the same object. Start then
 * applies the chosen customization, and the game moves between play, pause, win and lose by
 * switching Time.timeScale and the UI screens. Every purchase goes through Buy, which deducts
 * xpCurrency and saves at once. The hat and trail shops browse with a temporary index that is
 * committed only on select or buy. SavePlayerData writes everything back and runs before each
 * scene change, so the menu scene reads the same keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each GameManager's Awake, so the manager of the scene most recently loaded is
    /// the one other scripts reach.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Holds the "tutor" key: 0 means the tutorial is unfinished, so LoadPlayerData shows totObj
    /// and pauses; SaveTutor writes 1.
    /// </summary>
    private int tutor;
    /// <summary>
    /// ChangeState maps its "Shop" string onto Pause, so four values cover every state it can set.
    /// </summary>
    public enum GameState
    {
        Play,
        Pause,
        Win,
        Lose
    }

    /// <summary>
    /// LoadPlayerData and SavePlayerData map most fields onto PlayerPrefs keys of the same name;
    /// GameMode comes from the GAMEMODE key that MenuManager writes.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public int XP;
        public int PLEVEL;
        public int PHEALTH;
        public int PENERGY;
        public int PFOOD;
        public int MyAlly;
        public int MyChildren;
        public int allyAmount;
        public int childAmount;
        /// <summary>
        /// The spendable balance: Buy deducts from it, Rewarded and missions add to it, and Update
        /// copies it into CurrencyText every frame.
        /// </summary>
        public int xpCurrency;
        /// <summary>
        /// Set by MenuManager before the scene loads and raised by Win, never past 18.
        /// </summary>
        public int LevelCurrent;
        /// <summary>
        /// Set by Win to the level just finished.
        /// </summary>
        public int LevelEnded;
        /// <summary>
        /// Stored as 0 or 1 under "jetpackBought", because PlayerPrefs has no bool type.
        /// </summary>
        public bool jetpackBought;
        public int GameMode;
    }

    /// <summary>
    /// Passed to Buy by BuyJetpack; a value set in the inspector replaces this default.
    /// </summary>
    public int jetpackPrice = 2000;

    [SerializeField]
    public int reward = 500;

    public GBNHZshow gb;

    [Header("UI`s")]
    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;
    [SerializeField]
    public GameObject screenLoseWithAd;
    [Space(20)]
    public GameObject joystick;
    [Space(20)]
    public Material horseView;
    [Space(20)]

    [Header("Hero texts`s")]
    public GameObject oxygen;

    [Header("Death effect")]
    public GameObject jetpackButton;
    //Customization
    public GameObject hatsBuyButton;
    public GameObject hatsSelectButton;
    /// <summary>
    /// Indexed by hat number; its length also sizes boughtHats, and hat 0 is always owned.
    /// </summary>
    public int[] hatsPrices;
    public GameObject trailsBuyButton;
    public GameObject trailsSelectButton;
    public int[] trailsPrices;
    /// <summary>
    /// Indexed by skin number; boughtSkins is sized from textures, so textures must have at least
    /// as many entries as skinsPrices or LoadSkins indexes past the end.
    /// </summary>
    public int[] skinsPrices;

    /// <summary>
    /// Its length sizes boughtSkins in Awake.
    /// </summary>
    public Texture2D[] textures;

    /// <summary>
    /// Ownership flags that LoadHats fills from the boughtHat_&lt;n&gt; keys.
    /// </summary>
    private bool[] boughtHats;
    public int selectedHat;
    /// <summary>
    /// Hat shown in the shop preview; it becomes selectedHat only through SelectHat or BuyHat, and
    /// CloseHatShop resets it.
    /// </summary>
    private int tempSelectedHat;

    private bool[] boughtTrails;
    public int selectedTrail;
    /// <summary>
    /// Trail shown in the shop preview, committed by SelectTrail and reset by CloseTrailShop.
    /// </summary>
    private int tempSelectedTrail;

    private bool[] boughtSkins;
    public int selectedSkin;
    private int tempSelectedSkin;

    public GameObject btnGetAlly;
    public GameState gameState;

    public string gameURL;

    public Vector2 JoyPos;

    public SP_upgradeMenu sp;

    public GameObject skinSelectContainer;
    public GameObject[] adsObjects;
    public GameObject btnBuyJetpack;
    public GameObject trailsShopLock;

    /// <summary>
    /// In-memory copy of the save; changes reach PlayerPrefs only when SavePlayerData runs.
    /// </summary>
    public PlayerData playerInfo;

    public Text CurrencyText;

    public Image xpBar;

    /// <summary>
    /// Shown while the tutorial is unfinished.
    /// </summary>
    public GameObject totObj;

    /// <summary>
    /// Frame number at the start of the five-second window that CheckFPS measures.
    /// </summary>
    private int lastFrameCount;

    /// <summary>
    /// Counts Pause requests; every third one resets it to 0 and calls gb.ShowNow.
    /// </summary>
    private int pauseCount;
    public void SetJoy(Vector2 v)
    {
        JoyPos = v;
    }
    public void ZTest(GameObject test)
    {
    }
    /// <summary>
    /// Runs once from Start and counts frames over five seconds. Fewer than 100 frames, an average
    /// under 20 per second, lowers the main camera's far clip plane to 100. WaitForSeconds uses
    /// scaled time, so while timeScale is 0 the window does not end until play resumes.
    /// </summary>
    IEnumerator CheckFPS()
    {
        lastFrameCount = Time.frameCount;
        yield return new WaitForSeconds(5.0f);
        // Example: frame 300 at the start and 380 five seconds later; 400 > 380, so the draw
        // distance is reduced.
        if (lastFrameCount + 100 > Time.frameCount)//если средняя фпс за последние 5с слишком низкая
        {
            Camera.main.farClipPlane = 100.0f; //уменьшаем дальность прорисовки, что бы уменьшить нагрузку на старый телефончик
            StopAllCoroutines();//останавливаем счётчик на всякий случай
        }
    }
    /// <summary>
    /// The bought arrays are sized here from the inspector arrays before LoadPlayerData fills them;
    /// the BotController counters go back to 0 on each scene load.
    /// </summary>
    private void Awake()
    {
        instance = this;
        BotController.lastAD = 0;
        BotController.deathCounter = 0;
        boughtHats = new bool[hatsPrices.Length];
        boughtSkins = new bool[textures.Length];
        boughtTrails  = new bool[trailsPrices.Length];
        // Must follow the array allocation above; it also sets the time scale and the
        // PlayerController stats before Start applies the selections.
        LoadPlayerData();
    }
    private void Update()
    {
        CurrencyText.text = playerInfo.xpCurrency.ToString();
        // Example: PLEVEL 2 needs 250 + 500 = 750 XP, so XP 300 fills 0.4 of the bar; the float
        // cast keeps integer division from giving 0.
        xpBar.fillAmount = (float)playerInfo.XP / (250 + playerInfo.PLEVEL * 250);

        if (gameState == GameState.Play)
        {
            
        }
    }
    /// <summary>
    /// Runs after Awake, once LoadPlayerData has restored selectedHat, selectedSkin and
    /// selectedTrail, and applies them through CustomizeController.
    /// </summary>
    private void Start()
    {
        CustomizeController.instance.UpdateHat(selectedHat);
        CustomizeController.instance.UpdateSkin(selectedSkin);
        CustomizeController.instance.UpdateTrail(selectedTrail);
        CustomizeController.instance.availableTrails[selectedTrail].SetActive(false);
        // The pause that LoadPlayerData set for the tutorial stays until the tutorial is closed.
        if (tutor != 0)
        {
            ChangeState("Play");
        }

        // The jetpack object and its button both follow the saved flag.
        if (playerInfo.jetpackBought)
        {
            RealPlayerController.instance.jetpack.SetActive(true);
            jetpackButton.SetActive(true);
        }
        else
        {
            RealPlayerController.instance.jetpack.SetActive(false);
            jetpackButton.SetActive(false);
        }
        StartCoroutine(CheckFPS());
    }

    /// <summary>
    /// On success it also unlocks the trails shop, since trailsShopLock is hidden whenever the
    /// jetpack is owned, as LoadPlayerData does on load. Buy has already saved the new balance; the
    /// later save stores jetpackBought.
    /// </summary>
    public void BuyJetpack()
    {
        if (Buy(jetpackPrice))
        {
            playerInfo.jetpackBought = true;
            trailsShopLock.SetActive(false);
            btnBuyJetpack.SetActive(false);
            RealPlayerController.instance.jetpack.SetActive(true);
            jetpackButton.SetActive(true);
            SavePlayerData();
        }
    }
    /// <summary>
    /// An owned skin is applied and only selectedSkin is written. An unowned skin must be bought
    /// first; on success everything is saved and UpdateSkinsContainer hides that skin's price
    /// entry. A failed purchase leaves the selection unchanged. number must be a valid index into
    /// boughtSkins and skinsPrices.
    /// </summary>
    public void SelectSkin(int number)
    {
        if (boughtSkins[number])
        {
            selectedSkin = number;
            tempSelectedSkin = number;
            CustomizeController.instance.UpdateSkin(number);
            PlayerPrefs.SetInt("selectedSkin", selectedSkin);
        }
        else
        {
            if (Buy(skinsPrices[number]))
            {
                boughtSkins[number] = true;
                selectedSkin = number;
                tempSelectedSkin = number;
                CustomizeController.instance.UpdateSkin(number);
                SavePlayerData();
                UpdateSkinsContainer();
            }
        }
    }

    /// <summary>
    /// Every state except Play sets timeScale to 0, which freezes scaled time, physics and
    /// WaitForSeconds. An unknown string only logs a warning and keeps the current state.
    /// </summary>
    public void ChangeState(string state)
    {
        switch (state)
        {
            case "Play":
                gameState = GameState.Play;
                Time.timeScale = 1;
                break;

            case "Pause":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                // Example: the third Pause resets pauseCount to 0 and updates
                // PlayerController.lastAds before gb.ShowNow; "Shop" pauses are not counted.
                pauseCount++;
                if (pauseCount >= 3)
                {
                    pauseCount = 0;
                    PlayerController.instance.lastAds = Time.timeSinceLevelLoad;
                    gb.ShowNow();
                }
                break;
            case "Shop":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                break;
            case "Win":
                gameState = GameState.Win;
                Time.timeScale = 0;
                break;

            case "Lose":
                gameState = GameState.Lose;
                Time.timeScale = 0;
                break;

            default:
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }
    }
    /// <summary>
    /// Both branches save and load the menu scene. They differ only in the "lvls" flag, which
    /// MenuManager.Start reads once to show the level list (1) or the mode screen (0), then resets
    /// to 0.
    /// </summary>
    public void LoadMenu(int lvls)
    {
        if (lvls == 0)
        {
            PlayerPrefs.SetInt("lvls", 0);
            SavePlayerData();
            Application.LoadLevel("menu");

        }
        else
        {
            PlayerPrefs.SetInt("lvls", 1);
            SavePlayerData();
            Application.LoadLevel("menu");
        }
    }
    /// <summary>
    /// Saves first, so currency and purchases from the current attempt survive the reload of the
    /// same scene.
    /// </summary>
    public void LevelRestart()
    {
        SavePlayerData();   //Сохраняем
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Undoes Lose's UI changes and restores timeScale through ChangeState before calling
    /// resurrection on the player.
    /// </summary>
    public void RecurrectPlayer()
    {
        screenLose.SetActive(false);
        screenGame.SetActive(true);
        joystick.SetActive(true);
        ChangeState("Play");
        PlayerController.instance.resurrection();
    }
    /// <summary>
    /// Opens the level that Win saved.
    /// </summary>
    public void LevelNext()
    {
        SavePlayerData();   //Сохраняем

        // Alternates scenes: from the scene named moon it loads mars, and from any other scene it
        // loads moon.
        if (SceneManager.GetActiveScene().name == "moon")
        {
            Application.LoadLevel("mars");
        }
        else
        {
            Application.LoadLevel("moon");
        }
    }

    /// <summary>
    /// Saves immediately, so the granted currency persists even if the scene is left right after.
    /// </summary>
    public void Rewarded() {
        playerInfo.xpCurrency += reward;
        SavePlayerData();
        sp.UpdateWindow();
    }

    public void Win()
    {

        // LevelCurrent is raised before saving, no higher than 18, so the next stage opens at the
        // following level.
        playerInfo.LevelEnded = playerInfo.LevelCurrent;    //Присваеваем выполненному уровню значение текущего
        // Example: LevelCurrent 17 becomes 18; at 18 it stays 18, while LevelEnded still records
        // 18.
        if (playerInfo.LevelCurrent < 18)
        {
            playerInfo.LevelCurrent++;                      //Прибавляем к игровому текущий уровень
        }
        SavePlayerData();                                   //Сохраняем
        gameState = GameState.Win;                          //Меняем состояние игровое на выигрышное
        Time.timeScale = 0;                                 //Ставим паузу
        joystick.SetActive(false);                          //Выключаем джойстик
        screenGame.SetActive(false);
        screenWin.SetActive(true);                          //Влючаем экран выигрыша в иерархии
        // The remainder keeps the stored value between 0 and just under 180.
        PlayerPrefs.SetFloat("ADS_Timer", Time.time % 180); //set new global ad timer
        PlayerController.instance.lastAds = Time.timeSinceLevelLoad; // меняем таймер рекламы в геймплее, чтобы реклама была только в окнах
        gb.ShowNow();
        

    }
    /// <summary>
    /// Deducts and saves at once. Callers mark ownership only when it returns true, and a false
    /// result changes nothing. Example: a balance of 2000 and a price of 2000 leave 0 and return
    /// true.
    /// </summary>
    public bool Buy(int price)
    {
        // A balance equal to the price is enough, as for every other purchase.
        if(playerInfo.xpCurrency >= price)
        {
            playerInfo.xpCurrency -= price;
            SavePlayerData();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Buys the hat being previewed (tempSelectedHat), commits it through SelectHat and swaps the
    /// shop buttons; PlayerController.currentHat goes up by one per purchase.
    /// </summary>
    public void BuyHat(int number)
    {
        if (Buy(hatsPrices[tempSelectedHat]))
        {
            boughtHats[tempSelectedHat] = true;
            SelectHat();
            hatsBuyButton.SetActive(false);
            hatsSelectButton.SetActive(true);
            PlayerController.instance.currentHat++;
            SavePlayerData();
        }
    }
    /// <summary>
    /// Commits the previewed hat; only the selection key is written here, not a full save.
    /// </summary>
    public void SelectHat()
    {
        selectedHat = tempSelectedHat;
        PlayerPrefs.SetInt("selectedHat", selectedHat);
    }
    /// <summary>
    /// Wraps from the last hat back to 0, so with 3 hats the index runs 0, 1, 2, 0. The buy or
    /// select button follows boughtHats, and UpdateHat previews the hat without touching
    /// selectedHat. hatsPrices must have at least as many entries as availableHats.
    /// </summary>
    public void NextHat()
    {
        if(tempSelectedHat < CustomizeController.instance.availableHats.Length -1)
        {
            tempSelectedHat++;
        }
        else
        {
            tempSelectedHat = 0;
        }

        if (boughtHats[tempSelectedHat])
        {
            hatsBuyButton.SetActive(false);
            hatsSelectButton.SetActive(true);
        }
        else
        {
            hatsBuyButton.SetActive(true);
            hatsSelectButton.SetActive(false);
        }
        CustomizeController.instance.UpdateHat(tempSelectedHat);
    }
    /// <summary>
    /// Mirror of NextHat: from 0 it wraps to the last index.
    /// </summary>
    public void PrevHat()
    {
        if (tempSelectedHat > 0)
        {
            tempSelectedHat--;
        }
        else
        {
            tempSelectedHat = CustomizeController.instance.availableHats.Length - 1;
        }

        if (boughtHats[tempSelectedHat])
        {
            hatsBuyButton.SetActive(false);
            hatsSelectButton.SetActive(true);
        }
        else
        {
            hatsBuyButton.SetActive(true);
            hatsSelectButton.SetActive(false);
        }
        CustomizeController.instance.UpdateHat(tempSelectedHat);
    }
    /// <summary>
    /// Drops any preview by going back to the committed hat.
    /// </summary>
    public void CloseHatShop()
    {
        tempSelectedHat = selectedHat;
        CustomizeController.instance.UpdateHat(selectedHat);
    }
    /// <summary>
    /// Same pattern as BuyHat for the previewed trail; SelectTrail inside it writes the selection
    /// key.
    /// </summary>
    public void BuyTrail(int number)
    {
        if (Buy(trailsPrices[tempSelectedTrail]))
        {
            boughtTrails[tempSelectedTrail] = true;
            SelectTrail();
            trailsBuyButton.SetActive(false);
            trailsSelectButton.SetActive(true);
            SavePlayerData();
        }
    }
    public void SelectTrail()
    {
        selectedTrail = tempSelectedTrail;
        // Each selection counts one change of trail, including the one that BuyTrail makes.
        PlayerController.instance.currentRocketTrailType++;
        PlayerPrefs.SetInt("selectedTrail", selectedTrail);
    }
    /// <summary>
    /// Wraps like NextHat over availableTrails; trailsPrices must have at least as many entries,
    /// because boughtTrails is sized from it.
    /// </summary>
    public void NextTrail()
    {
        if (tempSelectedTrail < CustomizeController.instance.availableTrails.Length - 1)
        {
            tempSelectedTrail++;
        }
        else
        {
            tempSelectedTrail = 0;
        }

        if (boughtTrails[tempSelectedTrail])
        {
            trailsBuyButton.SetActive(false);
            trailsSelectButton.SetActive(true);
        }
        else
        {
            trailsBuyButton.SetActive(true);
            trailsSelectButton.SetActive(false);
        }
        CustomizeController.instance.UpdateTrail(tempSelectedTrail);
    }
    /// <summary>
    /// Mirror of NextTrail: from 0 it wraps to the last trail.
    /// </summary>
    public void PrevTrail()
    {
        if (tempSelectedTrail > 0)
        {
            tempSelectedTrail--;
        }
        else
        {
            tempSelectedTrail = CustomizeController.instance.availableTrails.Length - 1;
        }

        if (boughtTrails[tempSelectedTrail])
        {
            trailsBuyButton.SetActive(false);
            trailsSelectButton.SetActive(true);
        }
        else
        {
            trailsBuyButton.SetActive(true);
            trailsSelectButton.SetActive(false);
        }
        CustomizeController.instance.UpdateTrail(tempSelectedTrail);
    }
    /// <summary>
    /// Drops the trail preview by going back to the committed trail.
    /// </summary>
    public void CloseTrailShop()
    {
        tempSelectedTrail = selectedTrail;
        CustomizeController.instance.UpdateTrail(selectedTrail);
    }
    /// <summary>
    /// Freezes the game as ChangeState("Lose") does, swaps in the lose screen and resets lastAds;
    /// unlike Win, it does not save.
    /// </summary>
    public void Lose()
    {
        gameState = GameState.Lose; //Меняем состояние игровое на проигрышное
        Time.timeScale = 0;     //Ставим паузу
        Debug.Log("Lose");
        joystick.SetActive(false); //Выключаем джойстик
        screenGame.SetActive(false);
        screenLose.SetActive(true); //Включаем окно поражения
        PlayerController.instance.lastAds = Time.timeSinceLevelLoad; // меняем таймер рекламы в геймплее, чтобы реклама была только в окнах
        gb.ShowNow();
    }
    /// <summary>
    /// Level and mode keys are read only when present, so the struct values stay otherwise. Other
    /// keys default to 0, PLEVEL to 1 and PENERGY to 50.
    /// </summary>
    public void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }
        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }
        if (PlayerPrefs.HasKey("GAMEMODE"))
        {
            playerInfo.GameMode = PlayerPrefs.GetInt("GAMEMODE");
        }
        playerInfo.XP = PlayerPrefs.GetInt("XP");
        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount");
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
        playerInfo.MyAlly = PlayerPrefs.GetInt("MyAlly");
        playerInfo.MyChildren = PlayerPrefs.GetInt("MyChildren");
        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL", 1);
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency");
        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY", 50);
        tutor = PlayerPrefs.GetInt("tutor", 0);
        //Loading shop-items
        int jb = PlayerPrefs.GetInt("jetpackBought", 0);
        // An owned jetpack also hides its buy button and the trails shop lock.
        if (jb == 0)
        {
            playerInfo.jetpackBought = false;
        }
        else
        {
            playerInfo.jetpackBought = true;
            btnBuyJetpack.SetActive(false);
            trailsShopLock.SetActive(false);
        }
        // These fill the bought arrays that Awake allocated.
        LoadHats();
        LoadSkins();
        LoadTrails();

        // Each upgrade level adds 100 to a base of 100, so healthLvl 2 gives a healthMax of 300.
        // Health, oxygen and energy start full; rage starts at 0.
        GetComponent<PlayerController>().healthMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("healthLvl"));
        GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;

        GetComponent<PlayerController>().oxygenMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("foodLvl"));
        GetComponent<PlayerController>().oxygenCurrent = GetComponent<PlayerController>().oxygenMax;

        GetComponent<PlayerController>().rageMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("waterLvl"));
        GetComponent<PlayerController>().rageCurrent = 0;

        GetComponent<PlayerController>().energyMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("agilityLvl"));
        GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;

        // With the tutorial unfinished, the scene starts paused with totObj showing, and that
        // Pause counts toward pauseCount.
        if (tutor == 0)
        {
            totObj.SetActive(true);

            ChangeState("Pause");
            Time.timeScale = 0;
        }
        else
        {
            totObj.SetActive(false);
            ChangeState("Play");
        }

        // Example: Skill_0_lvl 3 and horn 1 give (1 + 0.3) * 2 = 2.6; dividing by 10f keeps the
        // skill term fractional.
        GetComponent<PlayerController>().dmg_multiplier = (1f + PlayerPrefs.GetInt("Skill_0_lvl", 0) / 10f) * (1 + PlayerPrefs.GetInt("horn", 0));
    }

    /// <summary>
    /// Trail 0 is always owned; from index 1 each boughtTrail_&lt;n&gt; key marks ownership, and
    /// any non-zero value counts as owned.
    /// </summary>
    void LoadTrails()
    {
        selectedTrail = PlayerPrefs.GetInt("selectedTrail", 0);
        tempSelectedTrail = selectedTrail;
        boughtTrails[0] = true;
        for (int l = 1; l < trailsPrices.Length; l++)
        {
            int bT = PlayerPrefs.GetInt("boughtTrail_" + l, 0);
            if (bT == 0)
            {
                boughtTrails[l] = false;
            }
            else
            {
                boughtTrails[l] = true;
            }
        }
    }

    /// <summary>
    /// Same scheme as LoadTrails with boughtHat_&lt;n&gt; keys; hat 0 is always owned.
    /// </summary>
    void LoadHats()
    {
        selectedHat = PlayerPrefs.GetInt("selectedHat", 0);
        tempSelectedHat = selectedHat;
        boughtHats[0] = true;
        for (int k = 1; k < hatsPrices.Length; k++)
        {
            int bH = PlayerPrefs.GetInt("boughtHat_" + k, 0);
            if (bH == 0)
            {
                boughtHats[k] = false;
            }
            else
            {
                boughtHats[k] = true;
            }
        }
    }
    /// <summary>
    /// Same scheme with boughtSkin_&lt;n&gt; keys. It then collects the price labels under
    /// skinSelectContainer, indexed by skin number, and refreshes them.
    /// </summary>
    void LoadSkins()
    {
        selectedSkin = PlayerPrefs.GetInt("selectedSkin", 0);
        tempSelectedSkin = selectedSkin;
        boughtSkins[0] = true;
        for (int i = 1; i < skinsPrices.Length; i++)
        {
            int bS = PlayerPrefs.GetInt("boughtSkin_" + i, 0);
            if (bS == 0)
            {
                boughtSkins[i] = false;
            }
            else
            {
                boughtSkins[i] = true;
            }
        }
        // The true argument includes inactive children, so labels hidden earlier are still found
        // and the indexes stay aligned with skin numbers.
        skinPricesTexts = skinSelectContainer.GetComponentsInChildren<Text>(true);
        UpdateSkinsContainer();
    }

    Text[] skinPricesTexts;

    /// <summary>
    /// An owned skin hides its label's parent object, and an unowned one shows its price;
    /// skinPricesTexts must not have more entries than boughtSkins or skinsPrices.
    /// </summary>
    void UpdateSkinsContainer()
    {
        for(int i = 0; i < skinPricesTexts.Length; i++)
        {
            if (boughtSkins[i])
            {
                skinPricesTexts[i].rectTransform.parent.gameObject.SetActive(false);
            }
            else
            {
                skinPricesTexts[i].text = skinsPrices[i].ToString();
            }
        }
    }

    /// <summary>
    /// Marks the tutorial done. While the "money" key is 0 and IfYouBuyItIGiveYouMoney is enabled,
    /// it calls getMoney, which sets money to 100, so later calls skip the grant. PlayerPrefs.Save
    /// writes the keys to disk at once.
    /// </summary>
    public void SaveTutor()
    {
        PlayerPrefs.SetInt("tutor", 1);
        int money = PlayerPrefs.GetInt("money", 0);
        if (money == 0 && GetComponent<IfYouBuyItIGiveYouMoney>().enabled)
        {
            GetComponent<IfYouBuyItIGiveYouMoney>().getMoney();
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Starts at index 1, matching LoadTrails, which forces trail 0 to owned.
    /// </summary>
    void SaveTrails()
    {
        PlayerPrefs.SetInt("selectedTrail", selectedTrail);
        for (int l = 1; l < trailsPrices.Length; l++)
        {
            if (boughtTrails[l])
            {
                PlayerPrefs.SetInt("boughtTrail_" + l, 1);
            }
            else
            {
                PlayerPrefs.SetInt("boughtTrail_" + l, 0);
            }
        }
    }
    /// <summary>
    /// Starts at index 1 because hat 0 is forced to owned on load.
    /// </summary>
    void SaveHats()
    {
        PlayerPrefs.SetInt("selectedHat", selectedHat);
        for (int k = 1; k < hatsPrices.Length; k++)
        {
            if (boughtHats[k])
            {
                PlayerPrefs.SetInt("boughtHat_" + k, 1);
            }
            else
            {
                PlayerPrefs.SetInt("boughtHat_" + k, 0);
            }
        }
    }
    /// <summary>
    /// Starts at index 1 because skin 0 is forced to owned on load.
    /// </summary>
    void SaveSkins()
    {
        PlayerPrefs.SetInt("selectedSkin", selectedSkin);

        for (int i = 1; i < skinsPrices.Length; i++)
        {
            if (boughtSkins[i])
            {
                PlayerPrefs.SetInt("boughtSkin_" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("boughtSkin_" + i, 0);
            }
        }
    }
    /// <summary>
    /// Only sets keys and does not call PlayerPrefs.Save; Unity writes them to disk when the
    /// application quits normally.
    /// </summary>
    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("MyChildren", playerInfo.MyChildren);
        PlayerPrefs.SetInt("MyAlly", playerInfo.MyAlly);
        PlayerPrefs.SetInt("allyAmount", playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount", playerInfo.childAmount);
        PlayerPrefs.SetInt("XP", playerInfo.XP);
        PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);
        //Saving shop-items
        if (playerInfo.jetpackBought)
        {
            PlayerPrefs.SetInt("jetpackBought", 1);
        }
        else
        {
            PlayerPrefs.SetInt("jetpackBought", 0);
        }
        SaveHats();
        SaveSkins();
        SaveTrails();

        // The UpgradeManager on the same GameObject also saves as part of every save.
        GetComponent<UpgradeManager>().SavePP();

        // MaxOpenLevel only rises: with 5 stored, LevelCurrent 4 keeps 5 and LevelCurrent 6 writes
        // 6. MenuManager unlocks level entries from it.
        int temp = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent > temp)
            PlayerPrefs.SetInt("MaxOpenLevel", playerInfo.LevelCurrent);
    }


    /// <summary>
    /// Hands sURL to the platform through Application.OpenURL.
    /// </summary>
    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
