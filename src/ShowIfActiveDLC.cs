/*
 * Shows the target only while the Steam manager reports a DLC as active. When Content is set, the
 * check is for that named content within the DLC instead. It checks once in Awake and again on
 * every DLC or content activation event, whichever DLC raised it, and unsubscribes on destroy.
 */
using VALSAFEN;

using System.Collections.Generic;

using UnityEngine;

public class ShowIfActiveDLC : MonoBehaviour
{
    public int DLC;
    public string Content;

    List<int> DLCList => GM.SteamManager.DLCList;

    List<string> DLCContentList => GM.SteamManager.GetDLCContent(DLC);

    public GameObject Target;

    void Awake()
    {
        Check();
        GM.SteamManager.OnDLCActivation += OnDlcActivation;
        GM.SteamManager.OnDLCContentActivation += OnDlcActivationContent;
    }

    void OnDestroy()
    {
        GM.SteamManager.OnDLCActivation -= OnDlcActivation;
        GM.SteamManager.OnDLCContentActivation -= OnDlcActivationContent;
    }

    private void OnDlcActivationContent(int dlc, string content, bool active)
    {
        Check();
    }

    private void OnDlcActivation(int id, bool active)
    {
        Check();
    }

    void Check()
    {
        if (Target == null)
            return;

        bool active = false;

        // Null or empty Content checks the whole DLC.
        if (Content.IsNullOrEmpty())
        {
            active = GM.SteamManager.GetActiveDLC(DLC);
        }
        else
        {
            active = GM.SteamManager.GetActiveDLC_Content(DLC, Content);
        }

        Target.SetVisible(active);
    }
}
