/*
 * Shows an encounter attack by its spell's localized name and spell type view; Data and its Spell
 * are expected to be set.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIEncounterAttackView : UIBaseDataView<EncounterAttack>
    {
        public UITextView Name;
        public UISpellTypeView SpellTypeView;

        public override void InitData()
        {
            base.InitData();
            Name?.SetID(Data.Spell.Name_TagID);
            SpellTypeView?.SetData(Data.Spell, true);
        }
    }
}
