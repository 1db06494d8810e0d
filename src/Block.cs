/*
 * Holds a block's type and six feature flags. isEmpty reports whether the block carries none of
 * them.
 */
using UnityEngine;
using Spine.Unity;

public class Block : MonoBehaviour
{
    public BlockType _type;
    public bool isHasSpike;
    public bool isHasWizard;
    public bool isHasRotate2;
    public bool isHasRotate3;
    public bool isHasGhost;
    public bool isHasChangeInput;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// _type is not checked here; only the six flags count.
    /// </summary>
    public bool isEmpty()
    {
        bool result = false;

        if (!isHasChangeInput && !isHasGhost && !isHasSpike && !isHasWizard && !isHasRotate2 && !isHasRotate3)
        {
            result = true;
        }

        return result;
    }


}
