/*
 * Runs a lifetime timer on a block once its CollisionSystem raises BeginOnground. When the timer
 * ends, it fires ExplodeBlock and queues a GameOverEvent if the player is still on the ground and
 * counting mode is off, then raises TimeOverEvent either way. StopCouting and OnDisable cancel a
 * running timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BlockAutoDestroy : MonoBehaviour {

	public float _timeDelay;
    public SkeletonAnimation _skeletonAnimation;

    public Block _block;

    IEnumerator IEdestroy;

	/// <summary>
	/// While true, the timer expiring does not end the game, although TimeOverEvent is still
	/// raised.
	/// </summary>
	public bool coutingMode = false;

    public delegate void Explode();
    public delegate void TimeOver();

    public event Explode ExplodeBlock;
    public event TimeOver TimeOverEvent;

    // Use this for initialization
    void Start()
    {
        IEdestroy = IEAutoDestroy();
        _skeletonAnimation = GetComponent<SkeletonAnimation>();
        _block = GetComponent<Block>();
        _timeDelay = Singleton<BlockManager>.Instance._timeAliveBlock;
        GetComponent<CollisionSystem>().BeginOnground += this.AutoDestroy;
    }

    void OnEnable()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AutoDestroy()
    {
        // Started by name so that the StopCoroutine calls by name can stop it.
        StartCoroutine("IEAutoDestroy");
    }
    

    IEnumerator IEAutoDestroy()
    {
        // Checks BlockManager's current block, not this one. With _timeAliveBlock at 2, a wizard
        // block waits 4 seconds.
        if (Singleton<BlockManager>.Instance.GetCurrentBlock().isHasWizard)
        {
            yield return new WaitForSeconds(Singleton<BlockManager>.Instance._timeAliveBlock * 2);
        }
        else
        {
            yield return new WaitForSeconds(Singleton<BlockManager>.Instance._timeAliveBlock);
        }

        if (GetComponent<CollisionSystem>().isPlayerOnGround && !coutingMode)
        {

            if (ExplodeBlock != null)
            {
                ExplodeBlock();

            }

            EventManager.Instance.QueueEvent(new GameOverEvent());

        }

        // Raised whether or not the game ended.
        if (TimeOverEvent != null)
        {
            TimeOverEvent();
        }
    }

    private void OnDisable()
    {
        // A block that also has a BossSpawner loses this component when disabled.
        if(_block && _block.GetComponent<BossSpawner>())
        {
            Destroy(this);
        }
        if (IEdestroy != null)
        {
            StopCoroutine("IEAutoDestroy");
        }
    }

	public void StopCouting(){
		if (IEdestroy != null) {
			StopCoroutine ("IEAutoDestroy");
		}
	}


}
