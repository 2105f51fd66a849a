/*
 * Data view over arbitrary objects that runs only the base initialization.
 */
namespace VALSAFEN.UI
{
	public class UIObjectDataView : UIBaseDataView<object>
	{
		public override void InitData()
		{
			base.InitData();
		}
	}
}
