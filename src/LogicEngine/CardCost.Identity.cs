/*
 * Gives each CardCost an identity: a lazily assigned hash that binary serialization uses to track
 * shared objects, a static id accessor and a creation hook.
 */
using System.Collections.Generic;
namespace LogicEngine
{

    public partial class CardCost
    {
        public static System.Action<CardCost> OnObjectCreated;

        private int hashID;

        /// <summary>
        /// Assigns a new hash on first read when the constructor did not, as happens for objects
        /// built by the copy constructor.
        /// </summary>
        public int HashID
        {
            get
            {
                if (hashID == 0)
                {
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                }
                return hashID;
            }
        }

        public string EditorObjectName { get; set; }

        public virtual void GetFieldList(List<object> list, bool goInDeep = false)
        {
        }

        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
        }

        ~CardCost()
        {
        }

        public long Static_ObjectID { get { return CardCost_ObjectID; } }
    }
}
