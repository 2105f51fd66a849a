using LogicEngine.AI;
using VALSAFEN;
using UnityEngine;

/// <summary>
/// Group view that builds one item view per encounter entity attack.
/// </summary>
public class UIAttacksGroup : UIBaseGroupView<EncounterEntityAttack>
{
}
