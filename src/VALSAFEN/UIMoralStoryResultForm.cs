/*
 * Shows the outcome held in a MoralStoryResultCommand: the story, the chosen choice's abilities,
 * the driving-force value and the result text keyed by the choice tag. The command is stored in a
 * field, and each view is filled only when it is assigned.
 */
using LogicEngine;
using VALSAFEN.UI;
using Cards;

namespace VALSAFEN
{
    public class UIMoralStoryResultForm : UIForm
    {
        [AutoReference] public UIMoralStoryView MoralStoryView;
        [AutoReference] public UITextView ResultText;
        [AutoReference] public UIDrivingForceValueView DrivingForceValueView;
        [AutoReference] public UIAbilityGroup AbilityGroup;

        MoralStoryResultCommand _moralStoryResultCommand;

        public void Show(MoralStoryResultCommand moralStoryResultCommand)
        {
            Show();

            _moralStoryResultCommand = moralStoryResultCommand;

            MoralChoice moralChoice = _moralStoryResultCommand.Choice;
            AbilityGroup?.CreateGroup(moralChoice.Abilities);

            MoralStoryView?.SetData(_moralStoryResultCommand.MoralStory);
            DrivingForceValueView?.SetData(_moralStoryResultCommand.DrivingForceValue);
            ResultText?.SetID(_moralStoryResultCommand.ChoiceTag);
        }

    }
}
