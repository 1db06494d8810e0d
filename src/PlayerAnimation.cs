/*
 * Drives the player's Spine animation from JumpSystem's take-off and landing events and from game
 * events. It plays jump on take-off and idle after landing, loops a fall on game over, and plays
 * die with particles on boss game over. It swaps to the nude skeleton when a boss battle starts
 * and back to the suit after BossFailEvent. Sequences chain through the animation state's Complete
 * event, and each handler unsubscribes itself so it runs once.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class PlayerAnimation : MonoBehaviour
{
    public const string IdleState = "idle";
    public const string JumpState = "jump";
    public const string DieState = "die";

    public SkeletonDataAsset _nude;
    public SkeletonDataAsset _suit;

    public GameObject dieParticle;

    SkeletonAnimation _animation;
    JumpSystem _jumpSys;
    Transform _go;


    bool isFalling;
    bool isDead;

    WaitForEndOfFrame endFrame = new WaitForEndOfFrame();

    // Use this for initialization
    void Start()
    {
        // The Spine animation is read from the first child, so child order matters.
        _animation = transform.GetChild(0).GetComponent<SkeletonAnimation>();

        _jumpSys = GetComponent<JumpSystem>();
        _go = this.gameObject.transform.GetChild(0);

        // Without a JumpSystem, only the game events drive the animation.
        if (_jumpSys)
        {
            _jumpSys.JumpOutBlock += Jump;
            _jumpSys.StandOnGround += Idle;
        }

        EventManager.Instance.AddListener<GameOverEvent>(Falling);
        EventManager.Instance.AddListener<GameOverBossEvent>(Death);
        EventManager.Instance.AddListener<JoinBossBattle>(ChangeWhenHit);
        EventManager.Instance.AddListener<BossFailEvent>(ChangeToNormal);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeWhenHit(JoinBossBattle _event)
    {
        _animation.skeletonDataAsset = _nude;
        // Initialize(true) rebuilds the skeleton from the new asset, and the Complete handler is
        // attached after that.
        _animation.Initialize(true);
        _animation.state.SetAnimation(0, "hit", false);
        // Sequence: "hit" once, then jump once in NudeJump, then looping idle in NudeIdle.
        _animation.state.Complete += NudeJump;
    }

    void NudeJump(Spine.AnimationState state, int trackIndex, int loop)
    {
        _animation.state.Complete -= NudeJump;
        _animation.state.SetAnimation(0, JumpState, false);
        _animation.state.Complete += NudeIdle;
    }

    void NudeIdle(Spine.AnimationState state, int trackIndex, int loop)
    {
        _animation.state.SetAnimation(0, IdleState, true);
        _animation.state.Complete -= NudeIdle;
    }

    public void ChangeToNormal(BossFailEvent _event)
    {
        // "end" plays on the nude skeleton, and the swap back to the suit waits for it to
        // complete.
        _animation.state.SetAnimation(0, "end", false);
        _animation.state.Complete += FinishChangeToNormal;
		SoundManager.PlaySFX("Sound- Bien Lai Thanh Heo Mang Suit", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
    }

    void FinishChangeToNormal(Spine.AnimationState state, int trackIndex, int loop)
    {
        _animation.skeletonDataAsset = _suit;
        _animation.Initialize(true);
        _animation.state.SetAnimation(0, IdleState, true);
        _animation.state.Complete -= FinishChangeToNormal;
    }

    public void Falling(GameOverEvent _event)
    {
        isFalling = true;
        // isFalling keeps DelayToIDLE from replacing this loop if a landing follows.
        _animation.state.SetAnimation(0, JumpState, true);
    }

    public void Jump()
    {
        _animation.state.SetAnimation(0, JumpState, false);
    }

    public void Idle()
    {
        StartCoroutine(DelayToIDLE());
    }

    IEnumerator DelayToIDLE()
    {
        // Waits until the end of the frame, so the block check runs after the other updates of the
        // landing frame.
        yield return endFrame;
        Block currentBlock = Singleton<BlockManager>.Instance.GetCurrentBlock();
        // Idle is skipped when there is no current block, when the block has a wizard, or when the
        // player is falling.
        if (currentBlock != null && !currentBlock.isHasWizard && !isFalling)
        {
			_animation.state.SetAnimation(0, IdleState, true);
        }
    }

    public void Death(GameOverBossEvent _event)
    {
        // Removing the Falling listener keeps a later GameOverEvent from replacing the die
        // animation with the jump loop.
        EventManager.Instance.RemoveListener<GameOverEvent>(Falling);
        isFalling = false;
        _animation.state.SetAnimation(0, DieState, false);
        GameObject _object = Instantiate(dieParticle);
        _object.transform.position = transform.position;

        // Disabling the collider stops further collisions with the dead player.
        gameObject.GetComponent<Collider2D>().enabled = false;

    }

    /// <summary>
    /// Same as the boss death, but it keeps the listeners and the collider.
    /// </summary>
    public void Death()
    {
        isFalling = false;
        _animation.state.SetAnimation(0, DieState, false);

        GameObject _object = Instantiate(dieParticle);
        _object.transform.position = transform.position;
    }

    /// <summary>
    /// _jumpSys must be set here, since it is dereferenced without the check Start uses.
    /// </summary>
    public void RemoveEvent()
    {
        EventManager.Instance.RemoveListener<GameOverEvent>(Falling);
        EventManager.Instance.RemoveListener<GameOverBossEvent>(Death);
        _jumpSys.JumpOutBlock -= Jump;
        _jumpSys.StandOnGround -= Idle;
    }
}
