using UnityEngine;
using System.Collections;

/// <summary>
/// One run: spawns the selected character as the player, counts landings and coins, runs the
/// clock, and ends the run on its first GameOverEvent.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public GameObject gameOverScreen;
    /// <summary>
    /// Lets the pig fall into the water before the game-over screen shows.
    /// </summary>
    public float delayShowGameOver = 2f;
    public int coinGetInThisTimes;

    private int score;
    private bool isGameOver;

    void Awake ()
    {
        CharacterData data = Resources.Load<CharacterData>("Datas/DataChar");
        string selected = SaveData.GetSelectedCharacter();
        for (int i = 0; i < data.list.Count; i++)
        {
            if (data.list[i].name == selected)
            {
                Instantiate(data.list[i].prefab);
                break;
            }
        }
    }

    void Start ()
    {
        EventManager.Instance.AddListener<JumpInBlockEvent>(AddScore);
        EventManager.Instance.AddListener<CollectCoinEvent>(AddCoin);
        EventManager.Instance.AddListener<GameOverEvent>(GameOver);
        Singleton<TimeManager>.Instance.ResetTime();
        Singleton<TimeManager>.Instance.StartTime();
    }

    public int GetScore()
    {
        return score;
    }

    void AddScore(JumpInBlockEvent _event)
    {
        score++;
    }

    void AddCoin(CollectCoinEvent _event)
    {
        coinGetInThisTimes++;
        // A coin whose collect animation ends after the run is saved with the run's coins.
        if (isGameOver)
        {
            SaveData.AddCoin(1);
        }
    }

    /// <summary>
    /// Only the first game over of a run counts, so the listener removes itself.
    /// </summary>
    void GameOver(GameOverEvent _event)
    {
        EventManager.Instance.RemoveListener<GameOverEvent>(GameOver);
        isGameOver = true;
        SaveData.AddCoin(coinGetInThisTimes);
        Singleton<AdManager>.Instance.AddDeadTime();
        Singleton<AdManager>.Instance.ShowInterstitialAds();
        Singleton<TimeManager>.Instance.StopTime();
        StartCoroutine(ShowGameOverScreen());
    }

    IEnumerator ShowGameOverScreen()
    {
        yield return new WaitForSeconds(delayShowGameOver);
        gameOverScreen.SetActive(true);
    }
}
