using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;

/// <summary>
/// A script that just guarantees that user reporting is configured.
/// </summary>
public class UserReportingConfigureOnly : MonoBehaviour
{
    #region Unity Lifecycle
    void Start()
    {
        // Configures only when no client exists, so an existing one is kept.
        if (UnityUserReporting.CurrentClient == null)
            UnityUserReporting.Configure();
    }
    #endregion
}
