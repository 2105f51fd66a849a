/*
 * In an encounter, picks a random chaos magic, appends its commands after this command, and then
 * appends a ChooseEffectTargetCommand. The battle state computes that command's targets from the
 * same command list.
 */
using Cards;
using DeInspektor.Attributes;
using LogicEngine;
using VALSAFEN;

namespace LogicEngine
{
    public class ChaosMagicCommand : ICommand
    {
        public IDisciple Disciple;
        public ChaosMagic ChaosMagic;

        public override string ToString()
        {
            return $"COMMAND: {Disciple} caused Chaos Magic";
        }

        public ChaosMagicCommand(IDisciple disciple)
        {
            Disciple = disciple;
        }

        public override void Execute()
        {
            if (!CanExecute())
            {
                return;
            }

            // Stored on the command, so the chosen magic remains readable after execution.
            ChaosMagic = GameData.ChaosMagic.PickRandom();
            var commands = ChaosMagic?.ChaosCommands();
            // A null pick or an empty command list ends here with nothing appended.
            if (commands.IsNullOrEmpty())
            {
                return;
            }

            this.Append(commands);
            // Targets are derived from the appended commands, so the target choice matches exactly
            // those effects.
            this.Append(new ChooseEffectTargetCommand(this.ChaosMagic, CardBattleState.instance.GetCommandsTargets(commands, ChaosMagic)));
        }

        public override bool CanExecute()
        {
            return SM.GameLogic.IsEncounter();
        }
    }
}
