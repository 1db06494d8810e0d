using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the boss bubble. Landing on it starts a battle with a random X/O list; once input
/// begins the player must tap the whole list before the bubble's count runs out.
/// </summary>
public class BossSpawner : MonoBehaviour
{
    public int listLength = 4;
    private List<BlockType> bossList = new List<BlockType>();

    private CollisionSystem _collision;
    /// <summary>
    /// Destroys itself when a used boss bubble is disabled; OnEnable gives a reused bubble a new one.
    /// </summary>
    private BlockAutoDestroy _autoDestroy;
    private bool isInBattle = false;
    private bool isInput = false;
    private int inputCount;

    void Start ()
    {
        _collision = GetComponent<CollisionSystem>();
        _autoDestroy = GetComponent<BlockAutoDestroy>();
        _collision.BeginOnground += JoinBattle;
        if (_autoDestroy)
        {
            _autoDestroy.TimeOverEvent += TimeOver;
        }
        EventManager.Instance.AddListener<BeginBossBattle>(BeginBattle);
        EventManager.Instance.AddListener<ClickButtonEvent>(CheckInput);
    }

    /// <summary>
    /// A boss bubble back from the pool gets its own count, as on its first use.
    /// </summary>
    void OnEnable()
    {
        if (_collision && !GetComponent<BlockAutoDestroy>())
        {
            _autoDestroy = gameObject.AddComponent<BlockAutoDestroy>();
            _autoDestroy.coutingMode = true;
            _autoDestroy.TimeOverEvent += TimeOver;
        }
    }

    void JoinBattle()
    {
        bossList = new List<BlockType>();
        for (int i = 0; i < listLength; i++)
        {
            bossList.Add((BlockType)Random.Range(0, 2));
        }
        isInBattle = true;
        EventManager.Instance.QueueEvent(new JoinBossBattle(bossList));
    }

    /// <summary>
    /// Input begins: the count restarts, so the player has the whole doubled time to tap.
    /// </summary>
    public void BeginBattle(BeginBossBattle _event)
    {
        if (!isInBattle)
        {
            return;
        }
        isInput = true;
        inputCount = 0;
        if (_autoDestroy)
        {
            _autoDestroy.StopCouting();
            _autoDestroy.AutoDestroy();
            FindObjectOfType<UIProgressBar>().UpdateProgressbar(_autoDestroy);
        }
    }

    public void CheckInput(ClickButtonEvent _event)
    {
        if (!isInput)
        {
            return;
        }
        if (_event._blockType != bossList[inputCount])
        {
            Lose();
            return;
        }
        inputCount++;
        if (inputCount == bossList.Count)
        {
            Win();
        }
    }

    void TimeOver()
    {
        if (isInput)
        {
            Lose();
        }
    }

    void Win()
    {
        isInput = false;
        isInBattle = false;
        EventManager.Instance.QueueEvent(new BossFailEvent());
        EventManager.Instance.QueueEvent(new OutBossBattle());
        if (_autoDestroy)
        {
            _autoDestroy.StopCouting();
        }
    }

    void Lose()
    {
        isInput = false;
        isInBattle = false;
        EventManager.Instance.QueueEvent(new GameOverBossEvent());
        EventManager.Instance.QueueEvent(new GameOverEvent());
    }
}
