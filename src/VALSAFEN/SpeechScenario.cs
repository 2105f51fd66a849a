/*
 * Scenario step that shows a character speech form for a tag and finishes when that form hides.
 * The speaker is either given directly or picked at Play time from the player party by index; if
 * the index is past the party's member count, the step finishes at once and shows nothing. It
 * accepts every command and does nothing when one runs.
 */
using System;
using LogicEngine;
namespace VALSAFEN
{
    class SpeechScenario: BaseScenario
    {

        public Character Character;
        public long TagID;
        public int Index;
        
        public SpeechScenario(Character character, long tagID)
        {
            Character = character;
            TagID = tagID;
        }

        /// <summary>
        /// Index is only read in Play, so the party member is chosen when the scenario plays rather
        /// than when it is built.
        /// </summary>
        public SpeechScenario(int index, long tagID)
        {
            Index = index;
            TagID = tagID;
        }

        public override void Play()
        {
            base.Play();
            if(Character == null)
            {
                // Index could be over than the Member count,..... 
                if(SM.Game.PlayerParty.Members.Count > Index)
                {
                    Character = SM.Game.PlayerParty.Members[Index] as Character;    
                }
                else
                {
                    Finish();
                    return;
                }
            }
            UICharacterSpeechForm form =
                GM.UIManager.CreateForm<UICharacterSpeechForm>();
            form.Show(Character, TagID);
            form.OnHide += Finish;
        }
        public override void OnCommandExecute(ICommand command)
        {
            
        }

        public override bool CanExecuteCommand(ICommand command)
        {
            return true;
        }
    }
}
