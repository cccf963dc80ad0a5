/*
 * Counts a session down from StartSessionTimer in FixedUpdate using Time.time elapsed since the
 * start, and exposes the time left as m:ss. The animator is enabled once 10 or fewer seconds
 * remain, and the timer stops itself at zero.
 */
using UnityEngine;

public class TimerBehaviour : MonoBehaviour
{
    [SerializeField] private Animator animator;
    
    private bool isSessionStarted = false;
    private float timeleft;
    
    private float startTime;
    private float sessionDuration = 180;
    
    public const int StartCountDownAmount = 3;
    
    private const float FinalCountdownValue = 10;
    
    public string TimeLeft
    {
        // The time is truncated to whole seconds, so 125.7 shows as "2:05".
        get { return $"{((int)timeleft) / 60}:{((int)timeleft) % 60:00}"; }
    }

    public bool IsRunning { get { return isSessionStarted; } }

    private string FormatToTime(float seconds)
    {
        return $"{((int)seconds) / 60}:{((int)seconds) % 60:00}";
    }

    private void SetSessionDuration(float seconds)
    {
        sessionDuration = seconds;
    }

    public void StartSessionTimer(float timeLeft) // give seconds of battle
    {
		sessionDuration = timeLeft;
		
        startTime = Time.time;
        isSessionStarted = true;
    }
    
    public void EndSessionTimer()
    {
        isSessionStarted = false;
    }

    private void FixedUpdate()
    {
        if (isSessionStarted)
        {
            // Remaining time is recomputed from the start time rather than accumulated, so skipped
            // physics steps cause no drift.
            timeleft = sessionDuration - (Time.time - startTime);

            if (timeleft <= FinalCountdownValue)
            {
                // Nothing shown here disables the animator again, so it stays on after the session
                // ends.
                if (!animator.enabled)
                    animator.enabled = true;
            }

            if (timeleft <= 0)
            {
                timeleft = 0;
                EndSessionTimer();
            }
        }
    }
}
