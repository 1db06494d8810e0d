/*
 * Counts starts of this component in DeadTimes and shows a rate popup at three fixed counts. Rate
 * opens the store page for the current platform.
 */
using UnityEngine;

public class RateUsPopup : MonoBehaviour {

    public GameObject ratePopup;
    public Animator _animator;
	// Use this for initialization
	void Start () {
        Debug.Log("rate" + gameObject.name);
        int deadEvents = PlayerPrefs.GetInt("DeadTimes", 0);
        // The test uses the count before it is incremented, so the popup appears on the 14th, 28th
        // and 42nd start.
        if (deadEvents == 13 || deadEvents == 27 || deadEvents == 41)
        {
            ratePopup.SetActive(true);
            _animator.Play("scale");

        }
        PlayerPrefs.SetInt("DeadTimes", deadEvents+1);
    }

    public void Rate()
    {
        string url = string.Empty;

        // Every platform other than Android gets the iOS store link.
        if (Application.platform == RuntimePlatform.Android)
        {
            url = "https://play.google.com/store/apps/details?id=com.FentaTro.PigPrince";
        }
        else
        {
            url = "https://itunes.apple.com/app/id1281328754?mt=8";
        }

        Application.OpenURL(url);
        ratePopup.SetActive(false);
    }
}
