using UnityEngine;
using Spine.Unity;
using Spine;

public class Coin : MonoBehaviour
{
    private SkeletonAnimation _animation;

    void Start()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }

    void OnEnable() {
        if (_animation) {
            _animation.AnimationState.SetAnimation(0, "idle", true);
        }
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D coll) {
        Player player = coll.gameObject.GetComponent<Player>();
        if(player) {
            PlayAnimCollect();

        }
    }

    void PlayAnimCollect() {
        _animation.AnimationState.SetAnimation(0, "collect", false);
        SoundManager.PlaySFX("Sound-_Nhat_Coin");
        // The handler is added after the animation is set, so only the collect animation's
        // completion destroys the coin; removing it first keeps a second touch from adding it twice.
        _animation.AnimationState.Complete -= DisableCoin;
        _animation.AnimationState.Complete += DisableCoin;
    }

    void DisableCoin(Spine.AnimationState state, int trackIndex, int loop) {
        // The coin is counted only when the collect animation finishes, not on touch.
        EventManager.Instance.QueueEvent(new CollectCoinEvent());
        _animation.AnimationState.Complete -= DisableCoin;
        Destroy(gameObject);
    }


}
