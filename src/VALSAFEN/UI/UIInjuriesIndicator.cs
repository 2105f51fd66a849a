/*
 * Shows an injury count against a fixed maximum of three, as text and as a slider, and picks a
 * localized description for zero, one or two injuries. For example, two injuries give a slider
 * range of 0..3 at value 2, current text 2, max text 3, and the third description ID.
 */
using LogicEngine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
    public class UIInjuriesIndicator : MonoBehaviour
    {
        public UITextView Header;
        public UITextView Description;
        public UISliderController SliderController;
        public UITextView CurrentValueText;
        public UITextView MaxValueText;

        List<Trait> _injuries = new List<Trait>();
        private Character _character;
        
        public void SetCharacter(Character character)
        {
            _character = character;
        }
        public void SetInjuries(List<Trait> injuries)
        {
            var maxInjuryCount = 3;

            _injuries = injuries;

            CurrentValueText?.SetValue( injuries.Count);
            MaxValueText?.SetValue( maxInjuryCount );
            SliderController?.SetRange( 0, maxInjuryCount );
            SliderController?.SetValue( _injuries.Count);

            // The description refresh runs only when a Header view is assigned.
            if ( Header != null)
            {                
                SetDescription();
            }
        }

        void SetDescription()
        {
            // No case matches three or more injuries, so the ID then stays 0.
            long descriptionID = 0;

            switch (_injuries.Count)
            {
                case 0:
                    descriptionID = 4589951429973981375L;
                    break;
                case 1:
                    descriptionID = 6247276057238649019L;
                    break;
                case 2:
                    descriptionID = 5670815320910215357L;
                    break;
            }

            Description?.SetID(descriptionID);
        }
    }
}
