/*
 * Lives on the object that a rune landing creates. It queues SwitchInputEvent when it starts and
 * again when it ends, loops a background clip meanwhile, and counts landings until it destroys
 * itself and clears BlockManager's rune flag.
 */
using UnityEngine;

public class ChangeInputControl : MonoBehaviour
{
    public int _blockCount = 0;
    public AudioSource _audio;

    public int _blockLimit = 15;

	void Start () {
        EventManager.Instance.AddListener<JumpInBlockEvent>(BlockCount);
        EventManager.Instance.QueueEvent(new SwitchInputEvent());
         _audio = gameObject.AddComponent<AudioSource>();


        _audio.clip = Resources.Load<AudioClip>("Sound-BG-XO_cutnew");
            _audio.Play();
            _audio.loop = true;
	}

    void BlockCount(JumpInBlockEvent _event) {
        
        _blockCount++;

        // if now empty block 
        // => destroy
        if(_blockCount >= _blockLimit && _event._block.isEmpty()) {
            DestroyControl();
        }

    }
    
    void DestroyControl() {
        EventManager.Instance.RemoveListener<JumpInBlockEvent>(BlockCount);
        EventManager.Instance.QueueEvent(new SwitchInputEvent());
        BlockManager.Instance.isHasChangeInput = false;
        Destroy(gameObject);
    }
	

}
