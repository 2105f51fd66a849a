/*
 * Marks the phase a next-phase command moves to. All three phase objects are hidden first, and
 * only the one matching the phase's runtime type is shown. An unknown phase type leaves all three
 * hidden. The objects are not null-checked, so all three must be assigned.
 */
using Cards;
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UINextPhaseCommandView : UIBaseDataView<NextPhaseCommand>
{
    public GameObject PlayerPhase;
    public GameObject EnemyPhase;
    public GameObject EnviromentPhase;
    
    public override void InitData()
    {
        base.InitData();
        
        PlayerPhase.SetVisible(false);
        EnemyPhase.SetVisible(false);
        EnviromentPhase.SetVisible(false);
        
        
        if(Data.Phase as PlayerPhase != null)
        {
            PlayerPhase.SetVisible(true);
        }
        
        if(Data.Phase as EnemyPhase != null)
        {
            EnemyPhase.SetVisible(true);
        }
        
        if(Data.Phase as EnvironmentPhase != null)
        {
            EnviromentPhase.SetVisible(true);
        }
    }
}
