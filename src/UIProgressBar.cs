/*
 * Drives a countdown bar for the block the player is standing on, tinting, flashing, pulsing and
 * sounding a warning as time runs out. Each JumpInBlockEvent resets the bar and, only when the
 * block has a BlockAutoDestroy, records a start time. Update then derives the remaining fraction
 * from that time, feeds it to ProcessBarCustom and reads it back to drive the effects. A
 * GameOverEvent disables the bar, sound and animator and sets isGameover, which stops every effect
 * helper from touching them again.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class UIProgressBar : MonoBehaviour
{

    public Block _currentBlock;
    /// <summary>
    /// Time.time at which the current countdown started; Update measures elapsed time from it.
    /// </summary>
    [SerializeField] private float _time;
    public Color originColor;
    public Image mask;
    public Animator _animator;
    ProcessBarCustom progressbar;
    /// <summary>
    /// Set only while the current block auto-destroys; while null, Update stops changing the bar's
    /// value.
    /// </summary>
    BlockAutoDestroy _autoDestroy;
    AudioSource audiosource;
    bool isGameover = false;
    // Use this for initialization
    void Start()
    {
        progressbar = GetComponent<ProcessBarCustom>();
        EventManager.Instance.AddListener<JumpInBlockEvent>(SetupNewBlock);
        EventManager.Instance.AddListener<GameOverEvent>(DisableProcessBar);

        audiosource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Scale is put back to 1 on x and y because the disabled animator may have stopped mid-pulse.
    /// </summary>
    public void DisableProcessBar(GameOverEvent _event){
        progressbar.enabled = false;
        audiosource.enabled = false;
        _animator.enabled = false;
        isGameover = true;
        gameObject.transform.SetScaleXY(1,1);
    }

    public void SetupNewBlock(JumpInBlockEvent _event)
    {
        // ResetUI runs first so a block without BlockAutoDestroy leaves _autoDestroy null and the
        // bar is not driven.
        ResetUI();
        _currentBlock = _event._block;
        if (_currentBlock.GetComponent<BlockAutoDestroy>())
        {
            UpdateProgressbar(_currentBlock.GetComponent<BlockAutoDestroy>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(_currentBlock == null)return;
        // A block with a wizard drains over twice the alive time. With _timeAliveBlock 5 and 2.5 s
        // elapsed, the bar reads 1 - 2.5/10 = 0.75 with a wizard and 1 - 2.5/5 = 0.5 without.
        if (_autoDestroy && _currentBlock.isHasWizard)
        {
            progressbar.SetCurrentProcess(1 - (Time.time - _time)/(BlockManager.Instance._timeAliveBlock * 2));
        }else if(_autoDestroy && !_currentBlock.isHasWizard){
            progressbar.SetCurrentProcess(1 - (Time.time - _time)/BlockManager.Instance._timeAliveBlock);
        }

        float tempPercent = progressbar.GetCurrentProcess();
        PlayAnimation(tempPercent);
        OpenWarmSound(tempPercent);
        // The tint runs before the white flash so that, inside a flash band, white overwrites the
        // red tint for that frame.
        ChangeMaskColorOverTime(tempPercent);
        ChangeColorMaskToWhite(tempPercent);

        // A score of 300 or more switches the bar to the higher speed value.
        if((GameManager.Instance.GetScore() >= 300)){
            progressbar.SetSpeed(4f);
        }else{
            progressbar.SetSpeed(2f);
        }
    }

    private void OpenWarmSound(float percent)
    {
        if(isGameover)return;
        // The warning window is the open range 0.05 to 0.5; the sound is off above it and also in
        // the final 5%.
        if (percent < 0.5f && percent > 0.05f )
        {
            audiosource.enabled = true;
        }
        else
        {
            audiosource.enabled = false;
        }
    }

    private void PlayAnimation(float percent)
    {
        if(isGameover)return;
        if (percent < 0.5f && percent > 0.05f)
        {
            _animator.enabled = true;
            _animator.Play("scaleFast");
        }
        else
        {
            _animator.enabled = false;
            _animator.Play("normal");
        }
    }

    private void ChangeMaskColorOverTime(float percent)
    {
        if(isGameover)return;
        // The 0.07 offset starts the tint slightly toward red. Full bar gives t = 0.07, half bar t
        // = 0.57, and from 0.07 down t reaches 1, which Color.Lerp clamps to pure red.
        mask.color = Color.Lerp(originColor, Color.red, 1 - percent + 0.07f);
    }

    private void ChangeColorMaskToWhite(float percent)
    {
        if(isGameover)return;
        // Four narrow bands (0.35–0.4, 0.25–0.3, 0.15–0.2, 0.05–0.1) turn the mask white, so the
        // bar blinks white as it drains.
        if (percent < 0.4f && percent > 0.35f)
        {
            mask.color = Color.white;
        }

        if (percent < 0.3f && percent > 0.25f)
        {
            mask.color = Color.white;
        }

        if (percent < 0.2f && percent > 0.15f)
        {
            mask.color = Color.white;
        }

        if (percent < 0.1f && percent > 0.05f)
        {
            mask.color = Color.white;
        }
    }


    /// <summary>
    /// Starts a countdown from now for an auto-destroying block and refills the bar.
    /// </summary>
    public void UpdateProgressbar(BlockAutoDestroy autodestroy)
    {
        mask.color = originColor;
        _autoDestroy = autodestroy;
        _time = Time.time;
        progressbar.SetCurrentProcess(1);
        audiosource.enabled = false;
        progressbar.ResetBar();
    }

    /// <summary>
    /// Refills the bar but clears _autoDestroy, so the bar stays full instead of counting down.
    /// </summary>
    public void UpdateProgressbar()
    {
        mask.color = originColor;
        _time = Time.time;
        progressbar.SetCurrentProcess(1);
        _autoDestroy = null;
        audiosource.enabled = false;
        progressbar.ResetBar();
    }

    public void Stop()
    {
        progressbar.enabled = false;
    }
    public void Play(){
        progressbar.enabled = true;
    }

    public void ResetUI()
    {
        mask.color = originColor;
        _autoDestroy = null;
        progressbar.ResetBar();
    }
}
