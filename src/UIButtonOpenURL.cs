/*
 * Opens URL when the Button on the same object is clicked, replacing that button's other click
 * listeners in Awake. OpenURL ignores null or empty strings, and it uses Process.Start on the
 * Linux player and Application.OpenURL elsewhere.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using RuntimePlatform = UnityEngine.RuntimePlatform;

public class UIButtonOpenURL : MonoBehaviour {
    public string URL;

    Button Button;

    void Awake() {
        Button = GetComponent<Button>();
        Button?.onClick.RemoveAllListeners();
        Button?.onClick.AddListener(Open);
    }

    public void Open() {
        OpenURL(URL);
    }

    public static void OpenURL(string URL) {
        if (string.IsNullOrEmpty(URL) == false) {
            if (Application.platform == RuntimePlatform.LinuxPlayer) {
                Process.Start(URL);
            }
            else {
                Application.OpenURL(URL);
            }
        }
    }
}
