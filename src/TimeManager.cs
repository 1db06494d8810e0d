/*
 * Counts play time in seconds while started and shows its whole-second value in a debug text every
 * frame.
 */
using UnityEngine;

public class TimeManager : Singleton<TimeManager>
{
    public UnityEngine.UI.Text textDebug;

    private float time;

    private bool startTime = false;

    private void Start()
    {
       
    }

    void Update()
    {
        if (startTime)
        {
            time += Time.deltaTime;
        }
        // textDebug must be assigned, since this line runs every frame even while stopped.
        textDebug.text = "Time : " + (int)time;
    }

    public void StartTime()
    {
        startTime = true;
    }

    public void StopTime()
    {
        startTime = false;
    }

    public int GetTime()
    {
        // Truncates, so 2.9 seconds reads as 2.
        return (int)time;
    }

    public void ResetTime()
    {
        // Resetting leaves the running state unchanged.
        time = 0;
    }

    public bool IsStart()
    {
        return startTime;
    }
}
