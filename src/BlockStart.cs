/*
 * Pops the starting bubble the first time the player leaves it, playing its bust animation and
 * sound. The handler unsubscribes itself, so later jump-outs do nothing.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class BlockStart : MonoBehaviour
{
    public CollisionSystem _collision;

    void Start()
    {
        _collision = GetComponent<CollisionSystem>();
        _collision.JumpOutBlock += Bust;
    }

    public void Bust()
    {
        _collision.JumpOutBlock -= Bust;

        GetComponent<SkeletonAnimation>().state.SetAnimation(0, "bubble-play bust", false);
        SoundManager.PlaySFX("BustBubble");
    }


    void Update()
    {
        
    }
}
