/*
 * Runs the menu scene. On Start it reads the level and mode keys, raises MaxOpenLevel to
 * LevelCurrent when needed, unlocks level entries below that maximum, and picks the screen from
 * the "lvls" flag that GameManager.LoadMenu sets. Each menu load flips the gameplay scene between
 * moon and mars through lastLocation. LoadLevel and LoadSurvival write LevelCurrent and GAMEMODE
 * under the keys GameManager reads, then load that scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;

    public GameObject textLoading;
    public GameObject not;
    public GameObject modes;
    public GameObject lvls;
    public GameObject crossPromo;

    /// <summary>
    /// Separate from GameManager.PlayerData; the two share values only through PlayerPrefs keys.
    /// </summary>
    [System.Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int GAMEMODE;
    }

    /// <summary>
    /// Entries 1 to MaxOpenLevel − 1 are deactivated on load, so the array needs at least
    /// MaxOpenLevel entries.
    /// </summary>
    public GameObject[] locked;

    public PlayerData playerInfo;

    string location;

    private void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE", playerInfo.GAMEMODE);

    }

    /// <summary>
    /// Ignores levels above MaxOpenLevel. For an open level it forces GAMEMODE 0, stores the level
    /// and loads the scene that LoadPlayerData chose.
    /// </summary>
    public void LoadLevel(int levelID)
    {
        if (levelID <= PlayerPrefs.GetInt("MaxOpenLevel", 1))
        {
            PlayerPrefs.SetInt("lvls", 0);
            playerInfo.GAMEMODE = 0;
            playerInfo.LevelCurrent = levelID;                                                    //Присваеваем текущему уровню levelID
            SavePlayerData();                                                                   //Сохраняем
            textLoading.SetActive(true);
            Debug.Log("Level " + levelID + " loaded");
            Application.LoadLevel(location);
        }
    }

    /// <summary>
    /// Only GAMEMODE changes here; LevelCurrent keeps its loaded value.
    /// </summary>
    public void LoadSurvival()
    {
        Debug.Log("SURVIVAL MODE ACTIVATED");

        playerInfo.GAMEMODE = 1;                                                                   
        SavePlayerData();                                                                   //Сохраняем
        textLoading.SetActive(true);
        Application.LoadLevel(location);
    }

    void Start()
    {
        LoadPlayerData();                                                                 //Вызываем метод загрузки данных

        // The flag is read once and then reset, so the next menu visit shows the modes screen
        // unless GameManager sets it again.
        int load_level = PlayerPrefs.GetInt("lvls", 0);
        if (load_level == 0)
        {
            modes.SetActive(true);
            lvls.SetActive(false);
        }
        else
        {
            modes.SetActive(false);
            lvls.SetActive(true);
        }
        PlayerPrefs.SetInt("lvls", 0);
    }

    //Метод загрузки данных
    void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))                                             //Если в памяти телефона (в сохранениях) есть ключ "LevelCurrent", то:
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");                   //Присваеваем игроку в переменную LevelCurrent из PlayerInfo[0] значение переменной LevelCurrent из сохранений
        }

        if (PlayerPrefs.HasKey("LevelEnded"))                                               //Аналогично с предыдущими двумя строчками берём все остальные данные
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }

        if (PlayerPrefs.HasKey("GAMEMODE"))
        {
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");
        }
        int load_max = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        // Example: with MaxOpenLevel 3 and LevelCurrent 5, 5 is stored and entries 1 to 4 are
        // unlocked.
        if (playerInfo.LevelCurrent >= load_max)
        {
            load_max = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", load_max);
        }

        // A stored mars, or no key, gives moon, and anything else gives mars; saving the result
        // makes successive menu loads alternate the two scenes.
        string tempLocation = PlayerPrefs.GetString("lastLocation", "mars");

        if (tempLocation == "mars")
        {
            location = "moon";
        }
        else
        {
            location = "mars";
        }
        PlayerPrefs.SetString("lastLocation", location);

        for(int i = 1; i < load_max; i++)
        {
            locked[i].SetActive(false);
        }
    }
    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
