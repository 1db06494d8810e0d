/*
 * Turns a bubble into a spike trap. Start picks O or X at random, and a coroutine begun on each
 * enable alternates idle and thorn animations, setting isActive to match. Whenever isActive is
 * true while CollisionSystem reports the player on the block, Update kills the player, queues game
 * over and disables this component. Leaving the block stops the coroutine.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CollisionSystem))]
public class SpikeSystem : MonoBehaviour
{
    public float _timeBetweenSpike;
    public float _timeSpikeOn;
    public Color _color;

    private SkeletonAnimation _animation;
    private CollisionSystem _collSystem;
    private StateSystem _stateSystem;
    private Block _block;

    private bool _enable;

    private Player player;

    /// <summary>
    /// Starts true and only SpikeOff clears it, so a landing before the first off phase already
    /// counts as spiked.
    /// </summary>
    public bool isActive = true;


    void Start()
    {
        _animation = GetComponent<SkeletonAnimation>();
        _collSystem = GetComponent<CollisionSystem>();
        _stateSystem = GetComponent<StateSystem>();
        _block = GetComponent<Block>();

        player = FindObjectOfType<Player>();

        // Rolls 0 to 10 with 0 to 5 giving O, 6 of 11 values, the same split as BlockManager's
        // plain bubbles.
        if(Random.Range(0, 11) <= 5) {
            _block._type = BlockType.Otype;
        }
        else {
            _block._type = BlockType.Xtype;
        }
        _collSystem.JumpOutBlock += RemoveEffect;
    }

    void OnEnable() {
        _enable = true;
        // Started by name so RemoveEffect can stop it by name; it waits before showing the first
        // thorns.
        StartCoroutine("SpikeShow");
    }

    public void RemoveEffect() {
        StopCoroutine("SpikeShow");
    }

    void Update()
    {
        if (isActive && _collSystem.isPlayerOnGround)
        {
            _enable = false;
            if (player)
            {
                SoundManager.PlaySFX("SpikeSound");
                player.GetComponent<Collider2D>().enabled = false;
                player.GetComponent<PlayerAnimation>().Death();
                player.GetComponent<PlayerAnimation>().RemoveEvent();
                Destroy(player.GetComponent<PlayerAnimation>());
            }
            EventManager.Instance.QueueEvent(new GameOverEvent());
            this.enabled = false;
        }
    }

    IEnumerator SpikeShow()
    {
        // With 2 seconds between and 1 second on, thorns show at 2 s, go at 3 s and return at 5 s;
        // disabling the component ends the loop at its next check.
        while (this.enabled)
        {
            yield return new WaitForSeconds(_timeBetweenSpike);
            SpikeOn();
            yield return new WaitForSeconds(_timeSpikeOn);
            SpikeOff();
        }
    }

    public void SpikeOn()
    {
        if (!this.enabled)
        {
            return;
        }
        if (_animation == null)
        {
            return;
        }
        if (_block._type == BlockType.Otype)
        {
            _animation.state.SetAnimation(0, "bubble-o thorns", false);
        }
        else
        {
            _animation.state.SetAnimation(0, "bubble-x thorns", false);
        }
        isActive = true;
    }

    public void SpikeOff()
    {
        if (!this.enabled)
        {
            return;
        }
        if (_animation == null)
        {
            return;
        }
        if (_block._type == BlockType.Otype)
        {
            _animation.state.SetAnimation(0, "bubble-o idle", false);
        }
        else
        {
            _animation.state.SetAnimation(0, "bubble-x idle", false);
        }
        isActive = false;
    }
}
