/*
 * Wraps the PlayerPrefs keys for coins, sound, high score, ads, the selected character and the
 * mission ID in static getters and setters. Reading a missing int key gives 0 unless a default is
 * passed.
 */
using UnityEngine;

public static class SaveData {

    public static CharacterData charData;

    public static void SaveCoin(int newCoin)
    {
        PlayerPrefs.SetInt("CoinPref", newCoin);
    }

    public static void AddCoin(int newCoin)
    {
        // Reads and then writes the total, so a negative amount subtracts from it.
        int currentCoin = GetCoin();
        PlayerPrefs.SetInt("CoinPref", currentCoin + newCoin);
    }

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("CoinPref");

    }

    public static void SaveSoundSetting(bool newstate)
    {
        if (newstate)
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
    }

    public static bool GetSoundSetting()
    {
        // An absent key reads as 0, so sound counts as off until SaveSoundSetting stores 1.
        int sound = PlayerPrefs.GetInt("Sound");
        if (sound == 1) return true;
        return false;
    }

    public static void SaveHigh(int newHigh)
    {
        PlayerPrefs.SetInt("highScore", newHigh);
    }

    public static int GetHigh()
    {
        return PlayerPrefs.GetInt("highScore");
    }

    public static bool IsHasAdsFeature()
    {
        // The default of 1 keeps ads on until RemoveAds writes 0.
        if (PlayerPrefs.GetInt("Ads", 1) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void RemoveAds()
    {
        PlayerPrefs.SetInt("Ads", 0);
    }

    public static void SaveSelectedCharacter(string name)
    {
        PlayerPrefs.SetString("SelectChar", name);
    }

    public static string GetSelectedCharacter()
    {
        // When no character is selected yet, the first character in the DataChar asset is saved
        // and returned, which needs that list to be non-empty.
        if (PlayerPrefs.GetString("SelectChar").Equals(string.Empty))
        {
            CharacterData data = Resources.Load<CharacterData>("Datas/DataChar");
            SaveSelectedCharacter(data.list[0].name);
        }
        return PlayerPrefs.GetString("SelectChar");
    }

    /// <summary>
    /// SaveHighScore and GetHighScore use the same highScore key as SaveHigh and GetHigh, so both
    /// pairs read and write one value.
    /// </summary>
    public static void SaveHighScore(int score)
    {
        PlayerPrefs.SetInt("highScore", score);
    }

    public static int GetHighScore()
    {
        return PlayerPrefs.GetInt("highScore");
    }

    public static int GetMissionID()
    {
        return PlayerPrefs.GetInt("MissionID");
    }

    public static void SetMissionID(int ID)
    {
        PlayerPrefs.SetInt("MissionID" ,ID);
    }
}
