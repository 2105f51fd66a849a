// Stand-in for Unity Cloud User Reporting: a client can be configured, but no report is ever sent (there is no network service here).
using UnityEngine;

namespace Unity.Cloud.UserReporting.Plugin
{
    /// <summary>The configured reporting client (it sends nothing).</summary>
    public class UserReportingClient
    {
    }

    public static class UnityUserReporting
    {
        public static UserReportingClient CurrentClient { get; private set; }

        public static void Configure()
        {
            CurrentClient = new UserReportingClient();
        }
    }

    /// <summary>Base of monitors that ask for a user report when a condition holds.</summary>
    public class UserReportingMonitor : MonoBehaviour
    {
        /// <summary>Would create and send a user report; here only logs that one was asked for.</summary>
        public void Trigger()
        {
            Debug.Log("User report requested (not sent)");
        }
    }
}
