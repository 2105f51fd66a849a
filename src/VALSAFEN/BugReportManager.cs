/*
 * Collects bug reports. It listens for LogicEngine errors and Unity log messages, and while
 * playing it keeps the latest error and opens the bug report form. CreateBugReport makes a
 * timestamped folder and copies the saved game log and the player log into it. After half a second
 * it writes a JPG screenshot there. That folder can then be opened in Explorer, and the player log
 * can be read as text.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using LogicEngine;
using UnityEngine;
using Error = LogicEngine.Error;

namespace VALSAFEN
{
    public class BugReportManager
    {
        private string _currentBugReportFolder;
        /// <summary>
        /// Appends Low to the LocalApplicationData path string, so ...\AppData\Local becomes
        /// ...\AppData\LocalLow. Company and product folders follow.
        /// </summary>
        private string _userLogPath =>
            Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "Low",
                Application.companyName), Application.productName);
        private string logFilePath => Path.Combine(_userLogPath, "Player.log");

        /// <summary>
        /// The reports folder sits in the parent of the data folder.
        /// </summary>
        public string BugReportsFolder = Directory.GetParent(Application.dataPath) + "/BugReports/";
        public string LatestError = "";

        public BugReportManager()
        {
            Init();
        }

        private void Init()
        {
            // LogicEngine errors are re-logged through Debug.LogError, which reaches the handler
            // below and opens the form.
            Error.OnError += OnErrorLog;
            Application.logMessageReceived += ApplicationOnlogMessageReceived;
        }

        private void OnErrorLog(string err, string param)
        {
            Debug.LogError(err + "\n" + param);
        }

        private void ApplicationOnlogMessageReceived(string condition, string stacktrace, LogType type)
        {
            if (!Application.isPlaying)
                return;
            
            // Only errors, asserts and exceptions open the form; warnings and plain logs are
            // ignored.
            if (type == LogType.Warning || type == LogType.Log)
                return;

            ShowBugReport(condition, stacktrace);
        }

        private void ShowBugReport(string condition, string stacktrace)
        {
            LatestError = condition + "\n" + stacktrace;
            GM.UIManager.CreateForm<UIBugReportForm>().Show();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public async void CreateBugReport()
        {
            // The timestamp format runs day_month_year_hour_minute_second, giving one folder name
            // per second.
            var timestamp = DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss");
            _currentBugReportFolder = BugReportsFolder + timestamp + "/";
            Directory.CreateDirectory(_currentBugReportFolder);
            
            // The game log is saved first so the copy holds its current contents.
            GM.GameLogManager.SaveToFile();
            var gameLogPath = GM.GameLogManager.GameLogFilePath;
            File.Copy(gameLogPath, _currentBugReportFolder + Path.GetFileName(gameLogPath));
            File.Copy(logFilePath, _currentBugReportFolder + Path.GetFileName(logFilePath));
            await Task.Delay(500);

            var screenshotPath = _currentBugReportFolder + "screenshot_" + timestamp + ".jpg";
            Texture2D screenShot = ScreenCapture.CaptureScreenshotAsTexture();
            File.WriteAllBytes(screenshotPath, screenShot.EncodeToJPG(90));
        }

        public string GetPlayerLogString()
        {
            // FileShare.ReadWrite lets the read open the log while it is still open for writing
            // elsewhere.
            using (FileStream fs = File.Open(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                // The loop body returns at once, so the whole file is read in one call. An empty
                // file falls through to the empty string.
                while (!sr.EndOfStream)
                {
                    return sr.ReadToEnd();
                }
            }

            return "";
        }

        public void OpenBugReportFolder()
        {
            // Forward slashes become backslashes before the path is handed to Explorer's /root
            // switch.
            var path = _currentBugReportFolder.Replace("/", "\\");
            System.Diagnostics.Process.Start("explorer.exe", "/root," + path);
        }

        public string GetLatestError()
        {
            // Wraps the error in triple-backtick fences, Markdown's code block markup.
            var dash = "```";
            return dash + "\n" + LatestError + "\n" + dash;
        }
    }
}
