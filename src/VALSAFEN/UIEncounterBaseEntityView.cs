/*
 * Shows an encounter entity's type. It also shows the creature type for an enemy that has a
 * creature, and the location type for a location entity that has a location. The property patterns
 * skip these extra views when the inner object is null.
 */
using System;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEncounterBaseEntityView : UIBaseDataView<BaseEntity>
    {
        public UIEncounterEntityTypeView EntityTypeView;
        public UICreatureView CreatureView;
        public UILocationTypeView LocationTypeView;
        

        public override void InitData()
        {
            base.InitData();
            EntityTypeView?.SetData(Data.Type, true);
            if (Data is Enemy { Creature : { } } enemy)
            {
                CreatureView?.SetData(enemy.Creature.Type, true);
            }

            if (Data is LocationEntity { Location: { } } locationEntity)
            {
                LocationTypeView?.SetData(locationEntity.Location.Type, true);
            }
        }
    }
}
