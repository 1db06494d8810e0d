/*
 * Toggles a noise-and-grain camera effect and an input icon each time a SwitchInputEvent arrives,
 * then blocks input and replays the "ShowEffect" animation. Input stays blocked until
 * EnableInputSystem queues DisableInputEvent(true).
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CameraEffectSystem : MonoBehaviour
{

    NoiseAndGrain _noiseEffect;
    Animator _cameraAnim;

    public GameObject iconChangeInput;

    // Use this for initialization
    void Start()
    {
        _noiseEffect = GetComponent<NoiseAndGrain>();
        _cameraAnim = GetComponent<Animator>();

        EventManager.Instance.AddListener<SwitchInputEvent>(UseCameraEffect);
    }

    public void UseCameraEffect(SwitchInputEvent _event)
    {
        // isActiveAndEnabled is also false while the game object is inactive, so in that case the
        // effect gets enabled.
        if (_noiseEffect.isActiveAndEnabled)
        {
            _noiseEffect.enabled = false;
        }
        else
        {
            _noiseEffect.enabled = true;
        }

        ActiveInputChangeIcon();

        PlayEffectAnim();
    }

    public void PlayEffectAnim()
    {
        EventManager.Instance.QueueEvent(new DisableInputEvent(false));
        // Layer -1 with normalized time 0 restarts the state from its start, even if it is already
        // playing.
        _cameraAnim.Play("ShowEffect", -1, 0f);
    }

    public void EnableInputSystem()
    {
        EventManager.Instance.QueueEvent(new DisableInputEvent(true));
    }

    public void ChangeInputState(bool state)
    {

    }

    void ActiveInputChangeIcon()
    {
        if (iconChangeInput.activeSelf)
        {
            iconChangeInput.SetActive(false);
        }
        else
        {
            iconChangeInput.SetActive(true);
        }
    }

    void Update()
    {

    }
}
