/*
 * Shows the target only if the Steam manager reports having the chosen DLC; this is checked once
 * in Awake.
 */
using LogicEngine;

using VALSAFEN;

using System.Collections.Generic;

using UnityEngine;

public class ShowIfHasDLC : MonoBehaviour
{
    public int DLC;

    List<int> DLCList => GM.SteamManager.DLCList;

    public GameObject Target;

    void Awake()
    {
        Check();
    }

    void Check()
    {
        if (Target == null)
            return;

        Target.SetVisible(GM.SteamManager.HasDLC(DLC));
    }
}
