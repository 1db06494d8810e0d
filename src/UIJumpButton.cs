/*
 * A jump button that queues a ClickButtonEvent with its current block type while it is enabled.
 * Other events switch its type and turn it on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIJumpButton : MonoBehaviour {

    public BlockType type;
    public bool _active;

	// Use this for initialization
	void Start () {
        EventManager.Instance.AddListener<SwitchInputEvent>(ChangeTypeInput);
        EventManager.Instance.AddListener<DisableInputEvent>(ChangeButtonState);

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeButtonState(DisableInputEvent _event)
    {
        Debug.Log("Disable input");
        // The event's state is assigned as it is, so a DisableInputEvent carrying true enables the
        // button.
        _active = _event._state;
    }

    public void ClickJump()
    {
        if (_active)
        {
            EventManager.Instance.QueueEvent(new ClickButtonEvent(type));
        }   
    }

    public void ChangeTypeInput(SwitchInputEvent _event)
    {
        // O becomes X, and any other type becomes O.
        if(type == BlockType.Otype)
        {
            type = BlockType.Xtype;
        }
        else
        {
            type = BlockType.Otype;
        }
    }
}
