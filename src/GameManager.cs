/*
 * Holds the level's static state and the treasury. Awake loads the upgrade levels, and TC and TG
 * read and write PlayerPrefs directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static int levelNumber;
    public static int challangeLevelNumber;
    public static int coinsCollected;
    public GameObject goldTicket;
    public GameObject[] goldStar;
    public Text coinLabel;
    public List<object> currentCustomerDetails = new List<object>();

    // Coins and gems are saved on every change; a fresh game starts with none.
    public static int TC
    {
        // Nothing is cached, so TC += n reads the saved value and writes the sum back at once.
        get { return PlayerPrefs.GetInt("TC", 0); }
        set { PlayerPrefs.SetInt("TC", value); }
    }

    public static int TG
    {
        get { return PlayerPrefs.GetInt("TG", 0); }
        set { PlayerPrefs.SetInt("TG", value); }
    }

    void Awake()
    {
        instance = this;
        UpgradeManager.LoadUpgradeLevel();
    }

    public void ResetCoinLabel()
    {
        // Only the current level's coins are cleared; the saved total TC is left untouched.
        coinsCollected = 0;
        coinLabel.text = "0";
    }
}
