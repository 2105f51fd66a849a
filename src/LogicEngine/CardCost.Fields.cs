/*
 * Declares CardCost's state: the referenced card, its integer cost, a static object id and a
 * prototype link.
 */
using LogicEngine;
using System.Security;
#pragma warning disable 162
namespace LogicEngine
{
    /// <summary>
    /// Разделение карт по стоимости
    /// </summary>
    public partial class CardCost
    {

        #region FieldRegion Variables

        /// <summary>
        /// A nonzero value marks a static object; Pack then writes this id instead of the object's
        /// fields.
        /// </summary>
        public long CardCost_ObjectID;
        public CardType Card;
  
        public int Cost;
   
        public CardCost PrototypeObject;

        #endregion

    }
}
