/*
 * Each time this object is enabled, shows the target only if a completed campaign map has the
 * given editor object name.
 */
using LogicEngine;

using VALSAFEN;

using System.Linq;

using UnityEngine;

public class ShowIfChapterComplete : MonoBehaviour
{
    public string ChapterName;
    public GameObject Target;

    void OnEnable()
    {
        Check();
    }

    void Check()
    {
        if (Target == null || ChapterName == null)
            return;

        Target.SetVisible(SM.Game.Campaign.CompletedMaps.Any(map => map.EditorObjectName == ChapterName));
    }
}
