/*
 * Lets the player click a flying pig. The click plays two sounds, shows the burst effect, loops
 * the "hit" animation and drops the pig.
 */
using UnityEngine;
using Spine.Unity;

public class FlyPigAfterDead : MonoBehaviour
{
    public SkeletonAnimation bustEffect;
    public SkeletonAnimation pigAnim;

    public Animator animator;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
		SoundManager.PlaySFX("BustBubble", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		SoundManager.PlaySFX("Pigpissd", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        bustEffect.gameObject.SetActive(true);
        pigAnim.state.SetAnimation(0, "hit", true);
        // Stopping the Animator ends its control of the pig, and a gravity scale of 4 makes it
        // fall fast.
        animator.enabled = false;
        pigAnim.gameObject.GetComponent<Rigidbody2D>().gravityScale = 4f;
        // OnMouseDown needs this collider, so disabling it lets the click fire once.
        GetComponent<CircleCollider2D>().enabled = false;
    }
}
