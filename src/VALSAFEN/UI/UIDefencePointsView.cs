/*
 * Shows an integer defence value as text.
 */
namespace VALSAFEN.UI {
	public class UIDefencePointsView : UIBaseDataView<int>
	{
		public UITextView ValueTextView;

		public override void InitData()
		{
			base.InitData();

			ValueTextView?.SetValue(Data);
		}
	}
}
