using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fill bar: each frame the image's fill moves toward the current process (0..1) at speed per
/// second. Disabled, it stops moving.
/// </summary>
public class ProcessBarCustom : MonoBehaviour
{
    public Image fill;
    public float speed = 2f;
    public ProcessbarState state = ProcessbarState.Decrease;
    [SerializeField]
    private float currentProcess = 1f;

    void Update ()
    {
        if (fill.fillAmount > currentProcess)
        {
            state = ProcessbarState.Decrease;
            fill.fillAmount = Mathf.Max(fill.fillAmount - speed * Time.deltaTime, currentProcess);
        }
        else if (fill.fillAmount < currentProcess)
        {
            state = ProcessbarState.Increase;
            fill.fillAmount = Mathf.Min(fill.fillAmount + speed * Time.deltaTime, currentProcess);
        }
    }

    public void SetCurrentProcess(float process)
    {
        currentProcess = Mathf.Clamp01(process);
    }

    public float GetCurrentProcess()
    {
        return currentProcess;
    }

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    /// <summary>
    /// Back to full at once.
    /// </summary>
    public void ResetBar()
    {
        currentProcess = 1f;
        fill.fillAmount = 1f;
    }
}
