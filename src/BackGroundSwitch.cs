/*
 * Cycles a Spine skeleton through looping background animations, with a one-shot transition
 * animation between them. Both lists are indexed in parallel by currentBG. PlayBackground and
 * ChangeBG swap their subscriptions to the Complete event, so only one of them listens at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class BackGroundSwitch : MonoBehaviour {

    public List<string> backgroundName;
    public List<string> changeStateName;
    public int loopPerBG;

    public int currentBG = 0;

    SkeletonAnimation _animation;
	// Use this for initialization
	void Start () {
        _animation = GetComponent<SkeletonAnimation>();
        _animation.AnimationState.SetAnimation(0, backgroundName[currentBG], true);
        _animation.AnimationState.Complete += PlayBackground;
    }

    public void PlayBackground(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // On the third completed loop, this plays changeStateName for the current background. The
        // index then advances and wraps, so with three backgrounds it goes 0, 1, 2, 0.
        if(loopCount == 3)
        {
            _animation.AnimationState.SetAnimation(0, changeStateName[currentBG], false);
            _animation.AnimationState.Complete -= PlayBackground;
            _animation.AnimationState.Complete += ChangeBG;
            currentBG++;
            if(currentBG == backgroundName.Count)
            {
                currentBG = 0;
            }
        }
    }

    /// <summary>
    /// Runs when the transition finishes. It starts the next background looping and hands Complete
    /// back to PlayBackground.
    /// </summary>
    public void ChangeBG(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        _animation.AnimationState.SetAnimation(0, backgroundName[currentBG], true);
        _animation.AnimationState.Complete -= ChangeBG;
        _animation.AnimationState.Complete += PlayBackground;
    }
    
	// Update is called once per frame
	void Update () {
		
	}
}
