using UnityEngine;
using UnityEngine.UI;

public class RewardPopup : MonoBehaviour {

    public Button rewardButton;
    public Text coinText;

	// Use this for initialization
	void Start () {
        // Shows the coins earned in the current run.
        coinText.text = string.Empty + Singleton<GameManager>.Instance.coinGetInThisTimes;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
