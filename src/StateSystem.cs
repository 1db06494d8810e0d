/*
 * Plays a block's bust. It hooks its own CollisionSystem's JumpOutBlock and BlockAutoDestroy's
 * ExplodeBlock, and CollisionSystem also calls it on a wrong landing. The bust picks an animation
 * by block kind, waits 0.8 seconds, then hides the pooled parent object and resets the skeleton
 * pose. OnEnable prepares a fresh bust and sets the idle animation for reuse.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class StateSystem : MonoBehaviour {
    private CollisionSystem _collisionSystem;
    private BlockAutoDestroy _autoDestroySystem;
    private Block _block;
    private SkeletonAnimation _skeletonAnimation;

    /// <summary>
    /// Holds one iterator per life: a C# iterator runs only once, so OnEnable replaces it each time
    /// the block is reused.
    /// </summary>
    private IEnumerator _bustAnimation;

    private SwapTypeSystem swapType;

    private void Awake() {
        _collisionSystem = GetComponent<CollisionSystem>();
        _autoDestroySystem = GetComponent<BlockAutoDestroy>();
        _block = GetComponent<Block>();
        _skeletonAnimation = GetComponent<SkeletonAnimation>();
        _bustAnimation = Bust();
        if (_collisionSystem) {
            _collisionSystem.JumpOutBlock += BustAnimation;
        }
        
        // nếu true thì sẽ chạy hiệu ứng pop
        if (_autoDestroySystem) {
            _autoDestroySystem.ExplodeBlock += BustAnimation;
            
        }
    }


    public void BustAnimation() {
        // Without a skeleton the parent is hidden at once, with no animation or sound.
        if (_skeletonAnimation == null) {
            _block.transform.parent.gameObject.SetActive(false);
            return;
        }
            
        StartCoroutine(_bustAnimation);
        SoundManager.PlaySFX("BustBubble");

    }

    public void BustAnimation(GameOverEvent _event) {
        if (_skeletonAnimation == null) {
            _block.transform.parent.gameObject.SetActive(false);
            return;
        }
        StartCoroutine(_bustAnimation);
        SoundManager.PlaySFX("BustBubble");

    }

    IEnumerator Bust() {
        _skeletonAnimation.loop = false;
        
        
        
        // Swap blocks use their own lose animation; other blocks use the bust for their current
        // type.
        if (_block == null) {
            // win animation
            _skeletonAnimation.state.SetAnimation(0, "bubble-play bust", false);
        }
        else if (GetComponent<SwapTypeSystem>() != null) {
            _skeletonAnimation.state.SetAnimation(0, "lose", false);
        }
        else if (_block._type == BlockType.Otype) {
            _skeletonAnimation.state.SetAnimation(0, "bubble-o bust", false);
        }
        else {

            _skeletonAnimation.state.SetAnimation(0, "bubble-x bust", false);
        }

        yield return new WaitForSeconds(0.8f);
        // BlockManager finds Block on the first child of each pooled object, so hiding the parent
        // hides the whole block; without a Block nothing is hidden.
        if (_block) {
            _block.transform.parent.gameObject.SetActive(false);
            _skeletonAnimation.skeleton.SetToSetupPose();
        }

    }

    void OnEnable() {
        if (_skeletonAnimation == null)
            return;
        
        // Runs after Awake has set the skeleton; swap blocks use the o-ilde and x-idle names that
        // SwapTypeSystem also sets.
        _bustAnimation = Bust();
        if(_block != null) {
            if (_block._type == BlockType.Otype) {

                // neu can swapType
                if(GetComponent<SwapTypeSystem>() != null && _skeletonAnimation) {
                    
                    _skeletonAnimation.state.SetAnimation(0, "o-ilde", true);
                }
                else _skeletonAnimation.state.SetAnimation(0, "bubble-o idle", true);
                
            }
            else {
                // neu can swapType
                if (GetComponent<SwapTypeSystem>() != null && _skeletonAnimation) {
                    _skeletonAnimation.state.SetAnimation(0, "x-idle", true);
                }
                else
                _skeletonAnimation.state.SetAnimation(0, "bubble-x idle", true);
            }
        }
        


    }
}
