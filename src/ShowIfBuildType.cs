/*
 * Shows the target, or this object when no target is set, only when the game's build type equals
 * the chosen one; this is checked once in Awake.
 */
using VALSAFEN;


using UnityEngine;

public class ShowIfBuildType : MonoBehaviour
{
    public EBuildType BuildType = EBuildType.SPIRE_OF_SORCERY_LEA;
    public GameObject Target;

    void Awake()
    {
        Check();
    }

    void Check()
    {
        if (Target != null)
            Target.SetVisible(GM.GameManager.BuildSettings.BuildType == BuildType);
        else
            gameObject.SetVisible(GM.GameManager.BuildSettings.BuildType == BuildType);
    }
}
