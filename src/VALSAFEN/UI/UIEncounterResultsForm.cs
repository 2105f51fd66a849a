using System.Collections.Generic;
using Cards;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Result of a battle, opened by UIEncounterEndForm: the outcome banner and, after a win, the
    /// loot gathered in the battle. The game logic stays paused while it is open and resumes when
    /// it hides.
    /// </summary>
    public class UIEncounterResultsForm : UIForm
    {
        public GameObject Win;
        public GameObject Lose;
        public GameObject Retreat;
        [AutoReference] public UIInventoryItemsGroup ItemsGroup;
        public UIButton ConfirmButton;

        private BattlePhase _phase;

        public void Show(BattlePhase phase)
        {
            _phase = phase;

            Show();
            Win?.Hide();
            Lose?.Hide();
            Retreat?.Hide();

            if (_phase is WinPhase)
                Win?.Show();

            if (_phase is LosePhase)
                Lose?.Show();

            if (_phase is RetreatPhase)
                Retreat?.Show();

            // Only a win brings the battle's loot pool to the party.
            List<clItem> loot = _phase is WinPhase ? CardBattleState.instance?.Inventory?.Items : null;
            ItemsGroup?.CreateGroup(loot ?? new List<clItem>());

            ConfirmButton?.onClick.RemoveAllListeners();
            ConfirmButton?.onClick.AddListener(Hide);

            SM.GameLogic.IsPaused = true;
        }

        public override void Hide()
        {
            base.Hide();

            SM.GameLogic.IsPaused = false;
        }
    }
}
