/*
 * Per-run pack bookkeeping: the last pack run id and this object's list index in it.
 */
#pragma warning disable 162
// ReSharper disable once CheckNamespace
namespace LogicEngine
{
    partial class CardCost
    {
        #region Packable
        public long Pack_ID;
        public int Pack_Num;
        #endregion
    }
}
