/*
 * Announces an encounter before it begins and starts it when OK is pressed. Show stores the
 * StartEncounterData and sets its HaveInitiative to true. It takes the header, illustration and
 * description from the location type, or, when there is no location, from the lead creature of the
 * creature party. OK queues a NextStateCommand carrying a CardBattleState for that data when the
 * location is not completed or a creature party exists, and then hides the form.
 */
using System;
using Cards;
using DG.Tweening;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace VALSAFEN
{
    public class UIEncounterActivationForm : UIForm
    {
        [AutoReference]
        public UITextView Header;

        [AutoReference]
        public UITextView Description;

        [FormerlySerializedAs("Illustration")]
        [AutoReference] public UIImageView Location_Illustration;
        
        [AutoReference]
        public UIImageView Creature_Illustration;

        [AutoReference]
        public UIButton OkButton;

        private StartEncounterData _data;
        
        public void Show(StartEncounterData data)
        {
            Show();
            _data = data;
            // Added on every Show; the earlier listener is removed first so one click runs
            // OnOkClick only once.
            OkButton.onClick.RemoveListener(OnOkClick);
            OkButton.onClick.AddListener(OnOkClick);
            // These IDs stay 0 when no source supplies them; a creature encounter never sets a
            // description, so its description is hidden by the check below.
            long header_id = 0;
            long illustration_id = 0;
            long description_id = 0;
            _data.HaveInitiative = true;
            
            if (_data.Location != null)
            {
                header_id = _data.Location.Type.Name_TagID;
                illustration_id = _data.Location.Type.ID;
                description_id =  _data.Location.Type.EngageMessage_TagID;
            }
            else
            {
                var leadCreature = _data.CreatureParty?.GetMainCreature()?.Type;
                if (leadCreature != null)
                {
                    header_id = leadCreature.Name_TagID;
                    illustration_id = leadCreature.ID;
                }
            }
            
            Header?.SetID(header_id);
            Location_Illustration?.SetID(illustration_id);
            // At most one illustration shows: the location image for a location, the creature
            // image when only a lead creature exists, and neither when both are missing.
            Location_Illustration?.SetVisible(_data.Location != null);
            Creature_Illustration?.SetID(illustration_id);
            Creature_Illustration?.SetVisible(_data.Location == null && _data.CreatureParty?.GetMainCreature() != null);
            Description?.SetID(description_id);
            Description?.SetVisible(description_id != 0);
        }

        private void OnOkClick()
        {
            // A null location makes the first test null rather than false, so only a creature
            // party starts the encounter; a completed location with no party just closes the form.
            if (_data.Location?.IsCompleted == false || _data.CreatureParty != null)
            {
                StartEncounter();
            }
            
            Hide();
        }

        private void StartEncounter()
        {
            LogicEngine.SM.GameLogic.AddCommand(new NextStateCommand(new CardBattleState(_data)));
        }
    }
}
