/*
 * Keeps a row of pooled bubble blocks where index 0 is the block under the player and index 1 is
 * the target, marked by the arrow and a scale animation. Awake copies and reorders the level
 * design, then fills the row. After that, each RemoveLastBlock drops the front block and
 * CreateRandomBlock appends one, chosen by the level whose block range holds the running count, or
 * by random endless levels after the last one.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BlockManager : Singleton<BlockManager> {
    [Header("init setting")]
    public Transform _startPos;
    /// <summary>
    /// Awake reads index 1 right after InitBlock, so with an empty list this must be at least 2.
    /// </summary>
    public int _startValue;
    public float _chanceSpawnChallenge;
    public float _startSpawnChallengeAtBlocks;
    public int _blockCount;
    [Header("UI")]
    public Text _Leveltext;

    [Header("Block Time")]
    public float _timeAliveBlock = 3.0f;
    public float _ratioDecrease = 0.025f;


    private float _distance = 1.6f;
    private LevelDesign _levelDesign;
    [SerializeField]
    public List<GameObject> _blockList;
    [SerializeField]
    private int currentBlockID = -1;

    /// <summary>
    /// Lets a challenge request that follows a rotate challenge become a plain bubble instead.
    /// </summary>
    private PoolID lastChallenge;
    /// <summary>
    /// While set, rune requests spawn a spike; ChangeInputControl clears it when its effect ends.
    /// </summary>
    public bool isHasChangeInput = false;

    public int currentLevel;

    public GameObject arrow;

    public SkeletonAnimation clockEffect;


    private bool isEndlessStart = false;
    private Level levelEndless;
    /// <summary>
    /// Blocks still to take from levelEndless; at 0 a new endless level is picked.
    /// </summary>
    private int blockJumpedInEndless = 0;

    private const string soundGhost = "Sound- Nhay Qua Ghost";
    private const string scaleState = "scale";


    void Awake() {
        // Works on an instantiated copy, so replacing _levels leaves the loaded asset untouched.
        _levelDesign = Instantiate<LevelDesign>(Resources.Load<LevelDesign>("Datas/LevelDesign"));
        _levelDesign._levels = ShuffleLevel();
        Debug.Log("total : " + _levelDesign._levels.Count);
        InitBlock();
        // The arrow floats 0.8 above the target; RemoveLastBlock repeats this after each advance.
        arrow.transform.position = new Vector3(_blockList[1].transform.position.x, _blockList[1].transform.position.y  + 0.8f);
        _blockList[1].transform.GetChild(0).GetComponent<Animator>().CrossFade(scaleState, 0);
        EventManager.Instance.AddListener<JumpInBlockEvent>(DecreaseTimeAlive);
    }
    public void DecreaseTimeAlive(JumpInBlockEvent _event) {

        // Checked before subtracting, so the value can end a step under 2: with the default step,
        // 2.01 becomes 1.985 and then stops falling.
        if (_timeAliveBlock < 2) {
            return;
        }
        _timeAliveBlock -= _ratioDecrease;
    }

    public void InitBlock() {
        for (int i = 0; i < _startValue; i++) {
            // Range over ints excludes the top, so this rolls 0 to 10: values 6 to 10 (5 of 11)
            // give X and the rest give O.
            if (Random.Range(0, 11) > 5) {
                CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockX));
            } else {
                CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockO));

            }
        }
    }

    void CreateNewBlock(GameObject newblock) {
        newblock.SetActive(true);
        // vi tri` block so voi` startPos
        if (_blockList.Count == 0) {
            newblock.transform.position = _startPos.position;
        } else {
            newblock.transform.position = new Vector2(
                _blockList[_blockList.Count - 1].transform.position.x + _distance, 0);
        }
        // add vaof` list
        _blockList.Add(newblock);

        // About 6 in 100 blocks get a coin 0.3 above them; the coin is not kept in _blockList.
        if(Random.Range(0, 100) < 6) {
            GameObject coin = Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.Coin);
            coin.transform.position = new Vector2(newblock.transform.position.x, newblock.transform.position.y + 0.3f);

        }

        // Only an exact score of 300 triggers this. If the score steps over 300 the speed-up never
        // fires, and it can fire again for every bubble created while the score stays at 300. In
        // endless mode CreateRandomBlock does it instead.
        if(Singleton<GameManager>.Instance.GetScore() == 300 && !isEndlessStart) {
            _timeAliveBlock /= 1.5f;
            StartCoroutine(PlayClockEffect());
        }
    }

    private IEnumerator PlayClockEffect() {
        clockEffect.state.SetAnimation(0, "clock2-xuathien", false);
        yield return new WaitForSeconds(0.7f);
        clockEffect.state.SetAnimation(0, "clock2-idle", true);
    }

    public void CreateRandomBlock() {

        _blockCount++;
        //làm endless
        Level lastLevel = _levelDesign._levels[_levelDesign._levels.Count - 1];
        // The block whose count equals the last level's finish block already comes from endless
        // levels.
        if (_blockCount >= _levelDesign.GetFinishBlockLevel(lastLevel)) {
            isEndlessStart = true;
        }

        // main looop
        if (isEndlessStart) {
            // Each endless level supplies _BlockAmount blocks: with 5, the counter falls to 4
            // after the first block and to 0 after the fifth, so the sixth picks again.
            if (blockJumpedInEndless == 0) {
                levelEndless = GetRandomLevelEndless();
                blockJumpedInEndless = levelEndless._BlockAmount;
            }
            LoadBlockInLevel(levelEndless);
            blockJumpedInEndless--;
            Debug.Log("block endless : " + blockJumpedInEndless);
            Debug.Log("endless ID : " + levelEndless.ID);
        } else {
            // The first level whose inclusive range holds the count wins and returns, so the score
            // check below runs only in endless mode or when no level matched.
            for (int i = 0; i < _levelDesign._levels.Count; i++) {
                Level crLevel = _levelDesign._levels[i];
                if (_blockCount <= _levelDesign.GetFinishBlockLevel(crLevel) && _blockCount >= _levelDesign.GetStartBlockLevel(crLevel)) {
                    currentLevel = i;
                    LoadBlockInLevel(crLevel);
                    return;
                }
            }
        }

        if (Singleton<GameManager>.Instance.GetScore() == 300) {
            print("Show clock");
            _timeAliveBlock /= 1.5f;
            StartCoroutine(PlayClockEffect());
        }
    }

    public Level GetRandomLevelEndless() {
        // After Awake the list has 31 levels, so this picks index 20 to 30, the last 11 of the
        // final shuffled group.
        return _levelDesign._levels[Random.Range(20, Mathf.Min(33, _levelDesign._levels.Count))];
    }

    /// <summary>
    /// Keeps asset entries 1 and 2 in order, then adds entries 3 to 10, 11 to 19 and 20 to 31, each
    /// group shuffled on its own. Entry 0 is dropped, and the asset needs at least 32 entries or
    /// GetRange throws.
    /// </summary>
    public List<Level> ShuffleLevel() {
        List<Level> newLevels = new List<Level>();
        newLevels.Add(_levelDesign._levels[1]);
        newLevels.Add(_levelDesign._levels[2]);

        //Tutorial1
        List<Level> lvs1 = ShuffleLevelInRange(3, 8);
        for (int i = 0; i < lvs1.Count; i++) {
            newLevels.Add(lvs1[i]);
        }

        List<Level> tutorial2 = ShuffleLevelInRange(11, 9);
        for (int i = 0; i < tutorial2.Count; i++) {
            newLevels.Add(tutorial2[i]);
        }

        List<Level> lvs2 = ShuffleLevelInRange(20, 12);
        for (int i = 0; i < lvs2.Count; i++) {
            newLevels.Add(lvs2[i]);
        }

        return newLevels;
    }

    /// <summary>
    /// Returns count levels from start in random order, using repeated random removal.
    /// </summary>
    public List<Level> ShuffleLevelInRange(int start, int count) {
        // GetRange returns a new list, so removals leave _levels intact; drawing uniformly from
        // what remains gives every order equal odds.
        List<Level> lvs = _levelDesign._levels.GetRange(start, count);
        List<Level> newLevels = new List<Level>();

        while (lvs.Count > 0) {
            int rdIndex = Random.Range(0, lvs.Count);

            newLevels.Add(lvs[rdIndex]);
            lvs.RemoveAt(rdIndex);
        }


        return newLevels;
    }

    public void LoadBlockInLevel(Level level) {

        if(level._listChallange.Count == 0) {
            RandomXO();
            return;
        }

        // Rolls 0 to 100; only rolls at or under the level's chance go on, so a chance of 30
        // passes 31 of the 101 values.
        int chanceSpawnChallange = Random.Range(0, 101);
        if (chanceSpawnChallange > level._chanceSpawnChallenge) {
            RandomXO();
            return;
        }


        // The float roll is 0..101, so when the chances add up to 100 a roll above 100 matches
        // nothing and gives a plain bubble.
        float rdNumer = Random.Range(0.0f, 101.0f);
        float percent = 0;
        for (int i = 0; i < level._listChallange.Count; i++) {
            // With one challenge its chance alone decides: with a chance of 40, rolls under 40
            // spawn it.
            if(level._listChallange.Count == 1) {
                if (rdNumer >= level._listChallange[0]._chance) {
                    RandomXO();
                }
                else {
                    SpawnChallange(level._listChallange[0]._challenge);
                }
                return;
            }

            // Challenges own back-to-back bands: chances 30 and 50 give 0 to 30 to the first and
            // above 30 to 80 to the second, and rolls past the total fall to a plain bubble.
            if (rdNumer >= percent &&
                rdNumer <= percent + level._listChallange[i]._chance) {
                SpawnChallange(level._listChallange[i]._challenge);
                return;
            }
            else {
                percent += level._listChallange[i]._chance;
            }
        }
        RandomXO();
    }

    public void RandomXO() {
        if (Random.Range(0, 11) > 5) {
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockX));
        }
        else {
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockO));
        }
    }

    public void SpawnChallange(PoolID id) {
        // Plain bubbles in between do not clear the memory, so the next challenge request after a
        // rotate is still replaced.
        if (lastChallenge == PoolID.Rotate2 || lastChallenge == PoolID.Rotate3) {
            RandomXO();
            lastChallenge = PoolID.None;
            return;


        }
        lastChallenge = id;
        if (id == PoolID.ChangeInput) {
            // New Feature!
            // nếu đã xuất hiện run bên trên và đang bình thường
            // thì sẽ không spawn rune lặp lại nữa
            // thay vào đó là gai
            if (!isHasChangeInput) {
                CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.ChangeInput));
                isHasChangeInput = true;
            }
            else {
                CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockSpike));
            }

        }
        else if (id == PoolID.BlockSwap)
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockSwap));
        else if (id == PoolID.BlockSpike)
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockSpike));
        else if (id == PoolID.BlockBoss)
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.BlockBoss));
        // New -  Rotate 2
        else if (id == PoolID.Rotate2)
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.Rotate2));
        // newrotate3
        else if (id == PoolID.Rotate3)
            CreateNewBlock(Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.Rotate3));
    }


    public Block GetCurrentBlock() {
        if (_blockList.Count > 0) {
            return _blockList[0].transform.GetChild(0).GetComponent<Block>();
        }

        return null;
    }

    public Block GetNextBlock() {
        return _blockList[1].transform.GetChild(0).GetComponent<Block>();
    }

    public Vector3 GetCurrentBlockPos() {
        return _blockList[0].transform.position;
    }

    public Vector3 GetNextBlockPos() {
        return _blockList[1].transform.position;
    }

    public void RemoveLastBlock() {
        // Index 0 is the block just left; its ghost flag only picks a sound.
        Block currentBlockSave = _blockList[0].transform.GetChild(0).GetComponent<Block>();
        if(currentBlockSave != null) {
            if (currentBlockSave.isHasGhost) {
                SoundManager.PlaySFX(soundGhost);
            }
        }
        _blockList.RemoveAt(0);
        // them block roi dua vao
        CreateRandomBlock();

        _blockList[1].transform.GetChild(0).GetComponent<Animator>().CrossFade(scaleState, 0);
        arrow.transform.position = new Vector3(_blockList[1].transform.position.x, _blockList[1].transform.position.y + 0.8f);
    }

    

    void Update() {
    }
}

class RandomBlock {
}
