using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;

/// <summary>
/// A simple implementation of UserReportMonitor that generates a User Report if the framerate is below a
/// minimum for a specified duration.
/// </summary>
public class FramerateMonitor : UserReportingMonitor
{
    #region Fields
    /// <summary>
    /// Duration in seconds that the framerate may stay below the minimum before a user report is generated
    /// </summary>
    public float MaximumDurationInSeconds;
    /// <summary>
    /// The lowest frame rate allowed
    /// </summary>
    public float MinimumFramerate;
    #endregion

    #region Private Members
    float duration = 0.0f;
    #endregion

    #region Constructor
    public FramerateMonitor()
    {
        MaximumDurationInSeconds = 10.0f;
        MinimumFramerate = 15.0f;
    }
    #endregion

    #region Unity Lifecycle
    void Update()
    {
        var deltaTime = Time.deltaTime;
        // Framerate is the inverse of this frame's time, so 0.05 s gives 20 fps.
        var currentFramerate = (1.0f / deltaTime);
        if (currentFramerate < MinimumFramerate)
        {
            // Slow time builds up only across consecutive slow frames. Any frame at or above the
            // minimum resets it.
            duration += deltaTime;
        }
        else
        {
            duration = 0.0f;
        }

        if (duration > MaximumDurationInSeconds)
        {
            // Reset before triggering, so with the defaults, each further report needs another 10
            // s below 15 fps.
            duration = 0.0f;
            Trigger();
        }
    }
    #endregion
}
