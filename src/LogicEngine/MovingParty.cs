/*
 * Creates and restores MovingParty instances so that each one has an owned inventory, an owned
 * hunger system and exactly one command subscription. The constructor runs InitCreate, and
 * OnAfterDeserialize repeats that setup after loading.
 */
using System;

namespace LogicEngine
{
    public partial class MovingParty : Party, IPackable, IClonable
    {
        public static Action<MovingParty> OnObjectCreated;

        public MovingParty()
        {
            if (OnObjectCreated != null)
            {
                // The static hook sees the party before InitCreate has attached its hunger system
                // or subscription.
                OnObjectCreated(this);
            }
            InitCreate();
        }

        private void InitCreate()
        {
            SetInventoryOwner();
            if (HungerSystem == null)
            {
                HungerSystem = new HungerSystem();
            }

            HungerSystem.SetOwner(this);
            HungerSystem.CheckHunger(true);

            GameLogic.OnCommandExecute += OnCommandExecute;
        }

        private void OnAfterDeserialize()
        {
            SetInventoryOwner();
            if (HungerSystem == null)
            {
                HungerSystem = new HungerSystem();
            }

            HungerSystem.SetOwner(this);
            HungerSystem.CheckHunger(true);

            // Unsubscribing first keeps the handler registered once, even when a constructed
            // instance is then filled from a save.
            GameLogic.OnCommandExecute -= OnCommandExecute;
            GameLogic.OnCommandExecute += OnCommandExecute;
        }
        
        public int Pack_Num;                                     //цел
        public long Pack_ID;                                     //дол 
        public long MovingParty_ObjectID;                        //дол 
        public override string EditorObjectName { get; set; }    //стр
        public override long Static_ObjectID { get { return MovingParty_ObjectID; } }    //дол 
    }
}
