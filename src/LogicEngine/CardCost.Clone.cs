/*
 * Creates CardCost instances. The default constructor assigns a fresh hash and raises
 * OnObjectCreated. CopyFrom, the copy constructor and both clone methods copy Cost and share the
 * same Card instance rather than copying it.
 */
using System.Dynamic;
using System.Security;

#pragma warning disable 162
namespace LogicEngine
{
    partial class CardCost : IPackable, IClonable
    {


        #region CloneBinWriter 

        public CardCost()
        {      
            hashID = ClassCreator.NewHash;   
            if (CardCost.OnObjectCreated != null)
            {
                CardCost.OnObjectCreated(this);
            }
        }

        public void CopyFrom(CardCost obj)
        {
            if (obj == null) return;
            this.Card = obj.Card;
            this.Cost = obj.Cost;
        }

        /// <summary>
        /// Does not chain to the default constructor, so hashID stays zero until HashID first reads
        /// it, and OnObjectCreated is not raised for copies.
        /// </summary>
        public CardCost(CardCost obj)
        {
            if (obj == null) return;
            // In either branch the copy refers to obj's Card instance; no CardType copy is made.
            if (obj.Card != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Card.Static_ObjectID))
                {
                    this.Card = obj.Card;
                }
                else
                {
                    this.Card = obj.Card;
                }
            }
            else
            {
                this.Card = null;
            }
            this.Cost = obj.Cost;
        }

        public void Clear()
        {
            this.Card.Clear();
            this.Cost = 0;
        }

        public CardCost Clone()
        {
            return new CardCost(this);
        }

        public object CloneObject()
        {
            return new CardCost(this);
        }
        #endregion CloneBinWriter
    }
}
