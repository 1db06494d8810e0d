/*
 * Builds the game over screen. Start removes ChangeInputControl objects, then shows either an
 * unlock button or a coins-remaining text, based on the coin total and the characters still
 * locked. It saves and reports a new high score, and when online it may show a gift video panel or
 * a double-coin video panel. Update rewrites the coin text from the saved total every frame, so
 * any change to that total appears on screen. The button handlers log analytics events and hand
 * off to the ad manager, the leaderboard or the scene controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UIGameOver : MonoBehaviour {

    public GameObject textCountCoin;
    public GameObject btnUnlock;
    public GameObject textRemain;
	public GameObject watchVideoGiftPanel;
	public GameObject watchx2Panel;

    public Text _coin;
    public Text _score;
    public Text _highScore;
    public List<GameObject> listMissionUI;
    public LeaderBoard leaderBoard;

    [SerializeField]
    private List<Character> lockedCharacterList;

    int coin;

    CharacterData _chardata;

	// Use this for initialization
	void Start () {
        //Remove Key Change Input
        ChangeInputControl[] arrayChangeInput = FindObjectsOfType(typeof(ChangeInputControl)) as ChangeInputControl[];
        foreach(ChangeInputControl change in arrayChangeInput)
        {
            Destroy(change.gameObject);
        }

        _chardata = Resources.Load<CharacterData>("Datas/DataChar");

        _coin.text = string.Empty + SaveData.GetCoin();

        //init locked character list
        lockedCharacterList = new List<Character>();

        // Locked characters marked special are left out, so they never enable the unlock button or
        // the remaining text.
        for(int i = 0; i < _chardata.list.Count; i++)
        {
            if (!_chardata.list[i].isUnlock && !_chardata.list[i].isSpecial)
            {
                lockedCharacterList.Add(_chardata.list[i]);
            }
        }

        coin = SaveData.GetCoin();

       // unlock character
        if (coin >= _chardata.Cost && lockedCharacterList.Count > 0)
        {
            // Unlocking needs both enough coins (at least Cost) and at least one locked character
            // that is not special.
            btnUnlock.SetActive(true);
            textRemain.SetActive(false);
        }
        else
        {

            btnUnlock.SetActive(false);
            // The remaining text appears only when something is left to unlock, while
            // SetTextCountCoin runs either way.
            if (lockedCharacterList.Count > 0)
            {
                textRemain.SetActive(true);
            }
            SetTextCountCoin();
        }

        //Save high
        if (Singleton<GameManager>.Instance.GetScore() > SaveData.GetHigh()) 
        {

            GameObject effect = (GameObject)Instantiate(Resources.Load("BestScoreEffect"));
            SoundManager.PlaySFX("Sound-Best_Score");
           
            effect.transform.position = _score.transform.position;
            
        
            // The new score is saved before _highScore is filled below, so the display shows the
            // new best.
            SaveData.SaveHigh(Singleton<GameManager>.Instance.GetScore());
            leaderBoard.OnAddScoreToLeaderBorad(Singleton<GameManager>.Instance.GetScore());
        }

        _score.text = string.Empty + Singleton<GameManager>.Instance.GetScore();
        _highScore.text = string.Empty + SaveData.GetHigh();

		// The gift panel needs a network connection and a true result from TodayIsAnotherDay.
		if(!IsNoConnectInternet() && Singleton<DataTime>.Instance.TodayIsAnotherDay())
		{
            Debug.Log("show panel gift");
            // CoolDownToFirstGift counts qualifying game overs. The first five only raise it from
            // 0 to 5, and from the sixth on the panel is shown with a GiftAppear analytics event.
            if(PlayerPrefs.GetInt("CoolDownToFirstGift") < 5)
            {
                PlayerPrefs.SetInt("CoolDownToFirstGift", PlayerPrefs.GetInt("CoolDownToFirstGift") + 1);
                Debug.Log(PlayerPrefs.GetInt("CoolDownToFirstGift"));
            }
            else
            {
                string eventGift = "WatchAdGift";
                Dictionary<string, object> paramsGift = new Dictionary<string, object>();
                paramsGift.Add("GiftAppear", 1);
                Analytics.CustomEvent(eventGift, paramsGift);

                watchVideoGiftPanel.SetActive(true);
            }

			
		}

		 // The double-coin offer needs a connection and more than 5 coins from this run, so 6
		 // coins qualify and 5 do not.
		 if(!IsNoConnectInternet() && Singleton<GameManager>.Instance.coinGetInThisTimes > 5)
        {
                string eventAds = "WatchAdsx2";
                Dictionary<string, object> paramsAds = new Dictionary<string, object>();
                paramsAds.Add("AdButtonAppear", 2);

                Analytics.CustomEvent(eventAds, paramsAds);

                watchx2Panel.SetActive(true);
        }


    }

    public void SetTextCountCoin()
    {
        // With a Cost of 100 and 40 coins, the text shows 60.
        int coinRemain = _chardata.Cost - coin;
        textCountCoin.GetComponent<Text>().text = string.Empty + coinRemain;
    }

    public void UnlockChar()
    {
        SceneController.Instance.GoToScene("SceneUnlock");
    }

    // Update is called once per frame
    void Update()
    {
        _coin.text = string.Empty + SaveData.GetCoin();
    }

    public void ReplayGame()
    {
        SceneController.Instance.GoToScene("MainGame");
    }

	public bool IsNoConnectInternet()
	{
		// Only NotReachable counts as offline; carrier or local network reachability counts as
		// connected.
		if( Application.internetReachability == NetworkReachability.NotReachable)
		{
			return true;
		}

		return false;
	}

	public void ShowGiftVideo()
	{
        string eventGift = "WatchAdGift";
        Dictionary<string, object> paramsGift = new Dictionary<string, object>();
        paramsGift.Add("ClickGift", 1);
        Analytics.CustomEvent(eventGift, paramsGift);

        // The panel is handed to the ad manager, then hidden here.
        Singleton<AdManager>.Instance.ShowGiftVideo(watchVideoGiftPanel);
		watchVideoGiftPanel.SetActive(false);
	}

	public void ShowRewardVideox2()
	{
        string eventAds = "WatchAdsx2";
        Dictionary<string, object> paramsAds = new Dictionary<string, object>();
        paramsAds.Add("ClickAds", 2);

        Analytics.CustomEvent(eventAds, paramsAds);

        // This run's coin count is passed along with the panel, which is hidden right after.
        Singleton<AdManager>.Instance.ShowRewardVideo(Singleton<GameManager>.Instance.coinGetInThisTimes, watchx2Panel);
		watchx2Panel.SetActive(false);
	}

    public void ShowLeaderBoard()
    {
        leaderBoard.OnShowLeaderBoard();
    }

    void OnEnable()
    {
        
    }
}
