/*
 * Pause panel: it toggles game time, keeps the sound toggle and the mute state matched to the
 * saved setting, and offers ad removal and an external page link.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour {

    public GameObject ignoreRaycast;
    public Toggle soundToggle;
    public Button removeAds;

	// Use this for initialization
	void Start () {
        // The remove-ads button is disabled once ads have been removed.
        if (!SaveData.IsHasAdsFeature())
        {
            removeAds.interactable = false;
        }
    }

    void OnEnable()
    {
        // Runs each time the panel is enabled, so the toggle and the mute state follow the saved
        // setting.
        soundToggle.isOn = SaveData.GetSoundSetting();
        if (soundToggle.isOn)
        {
            SoundManager.Mute(false);
        }
        else
        {
            SoundManager.Mute(true);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void TimePause()
    {
        // Switches between 0 and 1, and any other nonzero scale becomes 0.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        } else
        {
            Time.timeScale = 0;
        }
    }

    public void BuyRemoveAds()
    {
        Singleton<IAPSupport>.Instance.RemoveAds();
    }

    public void OnChangeSetting()
    {
        // Saving first lets the next OnEnable restore the same state.
        SaveData.SaveSoundSetting(soundToggle.isOn);
        if (soundToggle.isOn)
        {
            SoundManager.Mute(false);
        }
        else
        {
            SoundManager.Mute(true);
        }
    }

    public void OpenFBPage()
    {
        // Opens a fixed external page in the system browser.
        Application.OpenURL("https://www.facebook.com/ExampleGameStudio/");
    }
}
