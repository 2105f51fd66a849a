/*
 * Gives each HungerSystem an identity and copy support. The parameterless constructor takes a hash
 * from ClassCreator.NewHash and announces the object through OnObjectCreated. The copy
 * constructor, CopyFrom and both Clone methods copy the four state values, and the copy shares the
 * source's CurrentState instance rather than duplicating it. Clear zeroes the numbers and calls
 * Clear on that state object, which any copies also reference.
 */
namespace LogicEngine
{
    public partial class HungerSystem : IClonable
    {
        public static System.Action<HungerSystem> OnObjectCreated;

        private int hashID;

        public int HashID
        {
            get
            {
                // Copies made by the copy constructor skip the NewHash assignment, so they get
                // their hash here on first read; zero means not yet assigned.
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }

        public HungerSystem()
        {
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null)
                OnObjectCreated.Invoke(this);
        }

        public virtual void GetFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(System.Collections.Generic.List<object> list, bool goInDeep = false)
        {
        }

        ~HungerSystem()
        {
        }

        public void CopyFrom(HungerSystem obj)
        {
            if (obj == null) return;
            // These assignments go through the property setters, so the target's change callbacks
            // fire. A null source leaves the target unchanged.
            Sustenance = obj.Sustenance;
            CurrentState = obj.CurrentState;
            MinValue = obj.MinValue;
            MaxValue = obj.MaxValue;
        }

        public HungerSystem(HungerSystem obj)
        {
            if (obj == null) return;
            Sustenance = obj.Sustenance;
            if (obj.CurrentState != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.CurrentState.Static_ObjectID))
                    CurrentState = obj.CurrentState;
                else
                    CurrentState = obj.CurrentState;
            }
            else
                CurrentState = null;
            MinValue = obj.MinValue;
            MaxValue = obj.MaxValue;
        }

        public void Clear()
        {
            Sustenance = 0;
            if (CurrentState != null)
                CurrentState.Clear();
            MinValue = 0;
            MaxValue = 0;
        }

        public HungerSystem Clone()
        {
            HungerSystem clone = new HungerSystem(this);
            return clone;
        }

        public object CloneObject()
        {
            HungerSystem clone = new HungerSystem(this);
            return clone;
        }
    }
}
