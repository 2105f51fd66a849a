namespace VALSAFEN.UI
{
    /// <summary>
    /// An environmental effect active in a battle, shown through its type.
    /// </summary>
    public class UIEnviromentalEffectView : UIBaseDataView<EnviromentalEffect>
    {
        public UIEnviromentalEffectTypeView EnviromentalEffectTypeView;

        public override void InitData()
        {
            base.InitData();
            EnviromentalEffectTypeView?.SetData(Data.Type, true);
        }

        public override void ShowDetails()
        {
            GM.DiscoveryManager.ShowDiscoveryCard(Data?.Type);
        }
    }
}
