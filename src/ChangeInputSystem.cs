/*
 * Makes a rune bubble: each activation rolls it to O or X with the matching idle animation, and
 * landing on it creates a new object carrying ChangeInputControl and plays a start sound.
 */
using UnityEngine;

public class ChangeInputSystem : MonoBehaviour
{
    CollisionSystem _collisionSystem;

    // Use this for initialization
    void Start()
    {
        _collisionSystem = GetComponent<CollisionSystem>();
        _collisionSystem.BeginOnground += ChangeType ;
        int rd = Random.Range(0, 100);
        // Rolls 0 to 99, and 0 to 50 is 51 values, so O comes up 51% of the time. On first
        // activation OnEnable runs before Start, so Start's roll is the one that stays.
        if (rd <= 50)
        {
            GetComponent<Block>()._type = BlockType.Otype;
            GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "bubble-o idle", true);
        }
        else
        {
            GetComponent<Block>()._type = BlockType.Xtype;
            GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "bubble-x idle", true);
        }
    }

    void OnEnable() {
        int rd = Random.Range(0, 100);
        if (rd <= 50) {
            GetComponent<Block>()._type = BlockType.Otype;
            GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "bubble-o idle", true);
        }
        else {
            GetComponent<Block>()._type = BlockType.Xtype;
            GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "bubble-x idle", true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeType()
    {
        GameObject rune = new GameObject("Switch Control");
        rune.AddComponent<ChangeInputControl>();
        SoundManager.PlaySFX("Sound_-_Start_X_O");
    }

}
