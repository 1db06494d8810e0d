/*
 * Decides what a landing on a block means. When the player touches a block other than
 * BlockManager's current one, the row advances and a JumpInBlockEvent is queued. The type picked
 * by the last click is then compared with the block's type: a mismatch queues game over and busts
 * the block, while a match locks the block and raises BeginOnground. Update then watches the
 * player's horizontal distance and raises JumpOutBlock once it passes 0.5.
 */
using UnityEngine;
using Spine.Unity;

public class CollisionSystem : MonoBehaviour {

    public bool isPlayerOnGround = false;


    private SkeletonAnimation _skeletonAnimation;

    private Block _block;
    private StateSystem _state;
    private Collider2D _collider;


    private BlockType _type;

    private GameObject player;
    /// <summary>
    /// Set on a matching landing so repeated contacts are ignored until the player moves away; a
    /// mismatch leaves it clear.
    /// </summary>
    private bool _lock = false;

    private Animator animator;


    const string normalState = "normal";

    void Start() {
        _block = GetComponent<Block>();
        _collider = GetComponent<Collider2D>();
        _state = GetComponent<StateSystem>();
        _skeletonAnimation = GetComponent<SkeletonAnimation>();
        animator = GetComponent<Animator>();
        EventManager.Instance.AddListener<GameOverEvent>(GameOver);

        EventManager.Instance.AddListener<ClickButtonEvent>(ClickJumpEvent);
    }

    /// <summary>
    /// Turns the collider back on when a pooled block is reused after GameOver switched it off. On
    /// the first enable Start has not yet run, so the field is still null.
    /// </summary>
    void OnEnable() {
        if(_collider) {
            _collider.enabled = true;
        }
    }

    public void GameOver(GameOverEvent _event) {
        _collider.enabled = false;
    }

    public void ClickJumpEvent(ClickButtonEvent _event) {
        _type = _event._blockType;
    }


    public void OnCollisionEnter2D(Collision2D coll) {

        if (_lock) {
            return;
        }
        animator.CrossFade(normalState, 0);

        player = coll.gameObject;

        // After RemoveLastBlock the landed block becomes the current one, so later contacts with
        // it do not advance the row again.
        if (BlockManager.Instance.GetCurrentBlock() != _block) {
            // goi  block manager remove block tren cung
            BlockManager.Instance.RemoveLastBlock();


            // event cho god mode
            Block block = GetComponent<Block>();
            EventManager.Instance.QueueEvent(new JumpInBlockEvent(block));

            // gameover sau khi su kien run
            if (!CheckNextBlock(_type, _block._type)) {
                EventManager.Instance.QueueEvent(new GameOverEvent());
                _state.BustAnimation();

            }
            else {
                _lock = true;
                
                // bug fix vs void
               if(BeginOnground != null)
                    BeginOnground();

                isPlayerOnGround = true;
            }
        }
    }

    void Update() {
        if (player) {
            if (Mathf.Abs(player.transform.position.x - transform.position.x) > 0.5f) {
                player = null;
                _lock = false;
                if(JumpOutBlock != null)
                    JumpOutBlock();

                isPlayerOnGround = false;

            }

        }
    }
    bool CheckNextBlock(BlockType clickType, BlockType nextBlockType) {
        return clickType == nextBlockType;
    }

    public void OnCollisionExit2D(Collision2D coll) {
    }


    public delegate void JumpOut();
    public event JumpOut JumpOutBlock;


    public delegate void OnGrounding();
    public event OnGrounding BeginOnground;
}
