/*
 * Handles a character's death as one state. If Character.GetIsDead() already reports true, it just
 * returns to the previous state. Otherwise it queues a CharacterDeathCommand, then either returns
 * to the previous state if the party survives or switches to the PlayerTurnState type if the party
 * is destroyed. When OnDeath is set, either path waits until OnDeath calls the continuation it is
 * given.
 */
using VALSAFEN;
namespace LogicEngine
{
    public class DeathState : State
    {
        public Character Character;
        public Party Party;
        public System.Action<Character, System.Action> OnDeath;

        public DeathState(Character character)
        {
            Character = character;
            Party = Character.Party;
            Init();
        }

        public override void Execute()
        {
            base.Execute();
            if (Character.GetIsDead())
            {
                SetPrevState();
                return;
            }

            SM.GameLogic.AddCommand(new Cards.CharacterDeathCommand(Character));

            if (!Party.IsDestroyed)
            {
                OnDiscipleDeath();
                return;
            }

            OnPartyDeath();
        }

        void OnPartyDeath()
        {
            if (OnDeath != null)
            {
                OnDeath(Character, SetPlayerTurnState);
                return;
            }

            SetPlayerTurnState();
        }

        void OnDiscipleDeath()
        {
            if (OnDeath != null)
            {
                // IsRunning stays true until OnDeath calls back, and only then does control return
                // to the previous state.
                IsRunning = true;
                OnDeath.Invoke(Character, () =>
                {
                    IsRunning = false;
                    SetPrevState();
                });
                return;
            }
            SetPrevState();
        }

        static void SetPlayerTurnState()
        {
            SM.GameLogic.SetNextState(typeof(PlayerTurnState));
        }
    }
}
