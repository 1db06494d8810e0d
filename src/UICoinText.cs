/*
 * Shows the saved coin total and adds one to the display for each CollectCoinEvent, without
 * reading the saved total again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinText : MonoBehaviour {

    Text _coinText;
    int _coin;

	// Use this for initialization
	void Start () {
        EventManager.Instance.AddListener<CollectCoinEvent>(UpdateCoinText);
        _coinText = GetComponent<Text>();
        _coin = SaveData.GetCoin();
        _coinText.text = string.Empty + (_coin); 
    }

    void UpdateCoinText(CollectCoinEvent _event)
    {
        _coin++;

        _coinText.text = string.Empty  + (_coin);
    }
}
