using UnityEngine;

/// <summary>
/// Remembers the day of the last gift (yyyy-MM-dd) in PlayerPrefs.
/// </summary>
public class DataTime : Singleton<DataTime>
{
    const string lastGiftDay = "LastGiftDay";

    public void SaveLastGiftDay()
    {
        PlayerPrefs.SetString(lastGiftDay, Today());
    }

    /// <summary>
    /// True when the saved day is not today, and before any gift.
    /// </summary>
    public bool TodayIsAnotherDay()
    {
        return PlayerPrefs.GetString(lastGiftDay) != Today();
    }

    string Today()
    {
        return System.DateTime.Now.ToString("yyyy-MM-dd");
    }
}
