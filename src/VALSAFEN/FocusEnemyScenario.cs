/*
 * Battle scenario step that either spotlights one enemy or clears the spotlight, then finishes
 * straight away. Play picks the enemy by its position in CardBattleState's enemy collection, shows
 * or hides that enemy view's attack-source selection when a view exists, and has BattleController
 * focus the enemy or reset focus.
 */
using System.Linq;
using Cards;
using DG.DeExtensions;
using LogicEngine;

namespace VALSAFEN
{
    internal class FocusEnemyScenario : BaseScenario
    {
        public int EnemyIndex;
        public bool Hide;
        
        public FocusEnemyScenario(int enemyIndex, bool hide = false)
        {
            EnemyIndex = enemyIndex;
            Hide = hide;
        }
        
        public override void Play()
        {
            base.Play();

            // The index is positional in the current enemy order; an out-of-range index throws
            // from the List indexer before anything is shown or hidden.
            BaseEntity enemy = CardBattleState.instance.Enemies.ToList()[EnemyIndex];
            
            UIEncounterEntityView enemyView = BattleController.instance.GetEnemyView(enemy);
            
            if (Hide)
            {
                // A missing view only skips the selection toggle; the controller call below still
                // runs.
                if(enemyView != null)
                    enemyView.AttackSourceSelection.Hide();
                BattleController.instance.ResetFocus();
            }
            else
            {
                if(enemyView != null)
                    enemyView.AttackSourceSelection.Show();
                BattleController.instance.FocusOnEnemy(enemy);
            }
            
            Finish();
        }
    }
}
