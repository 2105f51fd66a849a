/*
 * Moves Sustenance each turn and keeps CurrentState matching it. NewTurn subtracts the owner's
 * daily consumption through ChangeHunger, which passes the sum with MinValue and MaxValue to
 * DM.LimitToRange and then calls CheckHunger. CheckHunger keeps the current state while Sustenance
 * is within its Min..Max, and otherwise picks the first entry in Dictionary.HungerStates whose
 * range contains it.
 */
using System.Linq;

namespace LogicEngine
{
    public partial class HungerSystem
    {
        public void SetOwner(MovingParty owner)
        {
            Owner = owner;
        }

        public void ChangeHunger(int value)
        {
            int newSustenance = Sustenance + value;
            DM.LimitToRange(ref newSustenance, MinValue, MaxValue);
            Sustenance = newSustenance;
            CheckHunger();
        }

        public void CheckHunger(bool silent = false)
        {
            if (CurrentState != null
                && Sustenance >= CurrentState.Min && Sustenance <= CurrentState.Max)
                return;

            foreach (HungerState hState
                in Dictionary.HungerStates.Where(state => Sustenance >= state.Min && Sustenance <= state.Max))
            {
                if (CurrentState == hState)
                    break;

                // A non-silent change is handed to SM.GameLogic.AddCommand as a
                // ChangeHungerStateCommand instead of being assigned here. If no state's range
                // matches, nothing changes.
                if (silent == false)
                    SM.GameLogic.AddCommand(new ChangeHungerStateCommand(this, hState));
                else
                    CurrentState = hState;
                break;
            }
        }

        public void NewTurn()
        {
            ChangeHunger(-Owner.GetDailyConsumption());
            SM.GameLogic.AddCommand(new DealHungerMoodCommand(Owner));
        }
    }
}
