/*
 * Shows a jump hint during the first three times this scene starts, pointing at the type (O or X)
 * of the next block. The start count is kept in TutorialTimes. While the hint is active,
 * RunTutorial listens for JumpInBlockEvent, switches the hint to the next block's type after each
 * jump, and unsubscribes after a fixed number of jumps.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

    public GameObject tutorial;
    public GameObject tutorialX;
    public GameObject tutorialO;
    public int tutorialTimes;
    public int timecount;
    private Animator animationX;
    private Animator animationO;
    private Animator oldAnim;
    private IEnumerator playAnim;

	// Use this for initialization
	void Start () {
        // TutorialTimes reads 0 when unset, so the stored values 0, 1 and 2 show the tutorial.
        if (PlayerPrefs.GetInt("TutorialTimes") < 3)
        {
            tutorial.SetActive(true);
            // A crossfade of zero duration jumps straight to the scale state.
            tutorial.GetComponent<Animator>().CrossFade("scale", 0);
            animationX = tutorialX.GetComponent<Animator>();
            animationO = tutorialO.GetComponent<Animator>();
            tutorialTimes = PlayerPrefs.GetInt("TutorialTimes");
            // The listener is added only after animationX and animationO are assigned, which
            // RunTutorial relies on.
            EventManager.Instance.AddListener<JumpInBlockEvent>(RunTutorial);
            PlayerPrefs.SetInt("TutorialTimes", tutorialTimes + 1);

            if (Singleton<BlockManager>.Instance.GetNextBlock()._type == BlockType.Otype)
            {
                animationO.gameObject.SetActive(true);
                animationO.Play("show");
            }
            else
            {
                animationX.gameObject.SetActive(true);
                animationX.Play("show");
            }
        }
        else
        {
            tutorial.SetActive(false);
        }
    }

    public void RunTutorial(JumpInBlockEvent _event)
    {
        // Only one of the two hints is visible at a time; the other is deactivated.
        if (Singleton<BlockManager>.Instance.GetNextBlock()._type == BlockType.Otype)
        {
           
            animationX.gameObject.SetActive(false);
            animationO.gameObject.SetActive(true);
            animationO.Play("show");


        }
        else
        {   
            animationO.gameObject.SetActive(false);
            animationX.gameObject.SetActive(true);
            animationX.Play("show");
        }

        // With timecount starting at 0, the sixth jump shows the next hint, then unsubscribes and
        // hides both hints.
        if (timecount == 5)
        {
            EventManager.Instance.RemoveListener<JumpInBlockEvent>(RunTutorial);
            tutorialO.SetActive(false);
            tutorialX.SetActive(false);
        }

        timecount++;
        
    }

    IEnumerator DelayToPlayNext(Animator animator)
    {
        if (oldAnim != null && animator == oldAnim)
        {
            animator.Play("off");
        }
        yield return new WaitForSeconds(0.5f);
        animator.gameObject.SetActive(true);
        animator.Play("show");
        oldAnim = animator;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
