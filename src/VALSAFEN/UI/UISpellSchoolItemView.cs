/*
 * Shows one spell school entry for a character: the spell class view, the character view, a
 * party-presence marker, and a visual state of learned, available or unavailable.
 */
using UnityEngine;
using VALSAFEN.UI;
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UISpellSchoolItemView : UIBaseDataView<SpellSchoolItem>
    {
        public UISpellClassView SpellClassView;
        public UICharacterView CharacterView;
        public GameObject IsPresentIndicator;
        public UIButton SpellTreeButton;
        [AutoReference] public UIVisualStateController stateController; 
        
        public override void InitData()
        {
            base.InitData();

            SpellClassView?.SetData(Data.SpellClass);
            CharacterView?.SetData(Data.Character);

            if ( IsPresentIndicator )
            {
                IsPresentIndicator.SetActive( Data.IsPresentInParty );
            }

            // Without a state controller, no state is applied.
            if (stateController)
            {
                // The state is learned when the character already has the class. Otherwise, the
                // first starting spell's unlock check chooses between Available_School and
                // Unavailable_School.
                if (Data.Character.SpellSystem.SpellClasses.Contains(Data.SpellClass))
                {
                    stateController.SetState("Learned_School");
                }
                else
                {
                    if (Data.SpellClass.StartSpells[0].CanUnlockSpell(Data.Character))
                    {
                        stateController.SetState("Available_School");
                    }
                    else
                    {
                        stateController.SetState("Unavailable_School");
                    }
                }

            }      
        }
    }
}
