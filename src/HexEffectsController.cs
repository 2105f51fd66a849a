/*
 * Spawns visual effects on the hex map each time a DangerTriggerCommand runs through GameLogic.
 * For each triggered effect on an explored hex, it finds the prefab by the effect type's ID and
 * creates it at that hex's world position. The created object's DespawnController then removes it
 * later.
 */
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;
using UnityEngine;

public class HexEffectsController : MonoBehaviour
{
    public PrefabsDataSet PrefabsDataSet;

    void Start()
    {
        // The handler is attached to a static event, which is why OnDestroy detaches it.
        GameLogic.OnCommandExecute += OnCommandExecute;
    }

    void OnCommandExecute(ICommand command)
    {
        if (command is DangerTriggerCommand c)
        {
            ShowEffects(c.TriggeredEffects);
        }
    }

    void ShowEffects(List<TriggeredHexEffectData> triggeredEffects)
    {
        foreach (TriggeredHexEffectData effect in triggeredEffects)
        {
            ShowEffect(effect);
        }
    }

    void ShowEffect(TriggeredHexEffectData effect)
    {
        CoordData coordData = effect.Coord.CoordData();

        // Effects on hexes that are not Explored are skipped. So are effect types that have no
        // prefab in the data set.
        if (coordData.Visibility != eVisibility.Explored)
        {
            return;
        }

        HexEffectType type = effect.HexEffectType;

        GameObject prefab = PrefabsDataSet.GetData(type.ID)?.Prefab;

        if (prefab == null)
        {
            return;
        }

        var go = PrefabManager.Create(prefab);

        // The prefab must carry a DespawnController, because this code uses it to place the object
        // and schedule its removal.
        var despawner = go.GetComponent<DespawnController>();
        
        Vector2 position = GM.MapManager.HexMapView.GetWorldPosition(effect.Coord);
        despawner.transform.position = position;

        despawner.DelayedDespawn();
    }

    void OnDestroy()
    {
        GameLogic.OnCommandExecute -= OnCommandExecute;
    }
}
