/*
 * Refills the enemy line from the reserves and settles the end of the battle. While fewer than
 * three enemies stand and reserves remain, it queues spawns taken from the front of the reserves.
 * With no enemies and no reserves it sets the win phase, and with no friends it sets the lose
 * phase.
 */
using LogicEngine;

namespace Cards;

public class CheckBattleStateCommand : ICommand
{
    CardBattleState battleState = CardBattleState.instance;

    public override void Execute()
    {
        if (battleState.Enemies.Count < 3 && battleState.EnemySupport.Count > 0)
        {
            // Spawns are only queued here, so Enemies.Count stays fixed during the loop: with 1
            // enemy and 5 reserves, 2 spawns are queued.
            for (int i = 0; i < 3 - battleState.Enemies.Count; i++)
            {
                if (battleState.EnemySupport.Count <= 0)
                {
                    break;
                }

                SM.GameLogic.AddAfterCommand(new SpawnEnemyCommand(battleState.EnemySupport[0] as Creature), this);
                battleState.EnemySupport.RemoveAt(0);
            }
        }
        else if (battleState.Enemies.Count == 0)
        {
            battleState.SetPhase(new WinPhase(), true);
        }

        // This check stands on its own, so if both sides are empty the lose phase is set after the
        // win phase.
        if (battleState.Friends.Count == 0)
        {
            battleState.SetPhase(new LosePhase(), true);
        }
    }

    public override bool CanExecute()
    {
        return true;
    }
}
