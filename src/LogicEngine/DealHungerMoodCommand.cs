/*
 * For each Character in a moving party, derives a mood change from the party's current hunger
 * state, scales it by that character's matching StartDay modifiers, and queues a ChangeMoodCommand
 * through SM.GameLogic. Members that are not Characters are skipped.
 */
using System;

namespace LogicEngine
{
    public class DealHungerMoodCommand : ICommand
    {
        public MovingParty Party;

        public DealHungerMoodCommand(MovingParty party)
        {
            Party = party;
        }

        public override void Execute()
        {
            // Modifiers only multiply, so a zero base could never become nonzero.
            if (Party.HungerSystem.CurrentState.MoodChange == 0)
                return;

            foreach (var member in Party.Members)
            {
                if (member is Character character)
                {
                    var moodChange = Party.HungerSystem.CurrentState.MoodChange;
                    // Hunger perks apply only at index 1; index 2 gets just the combined perks.
                    if (Party.HungerSystem.CurrentState.Index == 1)
                        foreach (var mod in GameUtils.FilterModifiers(character, eModifierCondition.StartDay, GameData.ModifierChecks_Obj.HungerCost))
                            moodChange = mod.Modifier.Value * moodChange;
                    // Scaling is multiplicative and cumulative: a base of -2 with a HungerCost
                    // modifier of 3 becomes -6, and a further combined modifier of 2 makes it -12.
                    if (Party.HungerSystem.CurrentState.Index == 1 || Party.HungerSystem.CurrentState.Index == 2)
                        foreach (var mod in GameUtils.FilterModifiers(character, eModifierCondition.StartDay, GameData.ModifierChecks_Obj.HungerAndStarvationCost))
                            moodChange = mod.Modifier.Value * moodChange;
                    // A zero-valued modifier cancels the change, so no command is queued.
                    if (moodChange != 0)
                        SM.GameLogic.AddCommand(new ChangeMoodCommand(character, moodChange, Party.HungerSystem.CurrentState));
                }
            }
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
}
