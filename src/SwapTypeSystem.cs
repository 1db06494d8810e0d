/*
 * Makes a bubble flip between O and X every _timeToChangeType seconds, changing the Block type and
 * the idle animation together. Landing on it clears isActive so the type freezes. Game over and
 * disabling stop the coroutine and set isActive back to true for reuse.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class SwapTypeSystem : MonoBehaviour {
    public float _timeToChangeType;

    public bool isActive = true;

    public Color color1, color2;

    private Block _block;

    private SkeletonAnimation _animation;

    private CollisionSystem _collisionSystem;

    private IEnumerator swapCorountine;

    void Start() {
        _block = GetComponent<Block>();
        _animation = GetComponent<SkeletonAnimation>();
        _collisionSystem = GetComponent<CollisionSystem>();
        _collisionSystem.BeginOnground += DiactiveSystem;
        // Rolls 0 to 9, with values below 5 giving O: an even split.
        int rd = UnityEngine.Random.Range(0, 10);
        if (rd < 5)
            SetNewType(BlockType.Otype);
        else
            SetNewType(BlockType.Xtype);

        swapCorountine = AutoChangeType();
        StartCoroutine(swapCorountine);

        EventManager.Instance.AddListener<GameOverEvent>(DiactiveSystem);
    }

    IEnumerator AutoChangeType() {
        WaitForSeconds wait = new WaitForSeconds(_timeToChangeType);
        while (true) {
            // The swap runs before the first wait, so Start's roll is flipped at once: a rolled O
            // shows as X.
            SwapBlockType();
            yield return wait;
        }
    }

    public void DiactiveSystem() {
        isActive = false;
    }


    public void SwapBlockType() {
        // dont swap
        if (!isActive) {
            return;
        }

        if (_block == null)
            _block = GetComponent<Block>();

        if (_block._type == BlockType.Otype)
            SetNewType(BlockType.Xtype);
        else
            SetNewType(BlockType.Otype);
        
    }

    public void SetNewType(BlockType newType) {
        _block._type = newType;
        if(newType == BlockType.Otype) {
            _animation.AnimationName = "o-ilde";
        }
        if(newType == BlockType.Xtype) {
            _animation.AnimationName = "x-idle";

        }
    }

    void OnEnable() {
        // Null before Start on first activation. On reuse it resumes the stored loop, which swaps
        // at once and then waits.
        if(swapCorountine != null)
            StartCoroutine(swapCorountine);
    }

    private void DiactiveSystem (GameOverEvent _event) {
        StopAllCoroutines();
        isActive = true;
    }

    void OnDisable() {
        StopAllCoroutines();
        isActive = true;
    }
}
