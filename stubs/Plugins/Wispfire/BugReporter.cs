// Stand-in for Wispfire's bug reporter: the report form can be shown and submitted, but no report leaves the machine.
using UnityEngine;

namespace Wispfire.BugReporting
{
    public class BugReporterGUIController : MonoBehaviour
    {
        /// <summary>Would send the filled-in report; here only logs that it was submitted.</summary>
        public void Submit()
        {
            Debug.Log("Bug report submitted (not sent)");
        }
    }

    public class BugReporter : MonoBehaviour
    {
        static BugReporter _instance;

        /// <summary>The reporter in the scene; one is made if there is none.</summary>
        public static BugReporter instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<BugReporter>();
                    if (_instance == null) _instance = new GameObject("BugReporter").AddComponent<BugReporter>();
                }
                return _instance;
            }
        }

        public BugReporterGUIController ReportInterface { get; private set; }

        public void SetReportInterface(BugReporterGUIController reportInterface)
        {
            ReportInterface = reportInterface;
        }
    }
}
