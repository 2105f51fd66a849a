/*
 * Holds the hunger values. Assigning Sustenance or CurrentState through its property invokes the
 * matching callback with the old and new value, even when the value is the same.
 */
namespace LogicEngine
{
    public partial class HungerSystem
    {
        private int f_Sustenance = 30;

        public int Sustenance
        {
            get { return this.f_Sustenance; }
            set
            {
                int oldValue = this.f_Sustenance;
                this.f_Sustenance = value;
                if (this.OnSustenanceChanged != null)
                {
                    this.OnSustenanceChanged.Invoke(this, oldValue, value);
                }
            }
        }

        public DCBAction<HungerSystem, int, int> OnSustenanceChanged;
        HungerState f_CurrentState;

        public HungerState CurrentState
        {
            get { return this.f_CurrentState; }
            set
            {
                HungerState oldValue = this.f_CurrentState;
                this.f_CurrentState = value;
                if (this.OnCurrentStateChanged != null)
                {
                    this.OnCurrentStateChanged.Invoke(this, oldValue, value);
                }
            }
        }

        /// <summary>
        /// ChangeHunger passes these bounds to DM.LimitToRange. They are plain fields, so changing
        /// them raises no callback.
        /// </summary>
        public int MinValue = -100;
        public int MaxValue = 300;

        public DCBAction<HungerSystem, HungerState, HungerState> OnCurrentStateChanged;
    }
}
