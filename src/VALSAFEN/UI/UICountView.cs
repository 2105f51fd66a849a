/*
 * Shows an integer count as text, or a string passed through SetData in its place.
 */
namespace VALSAFEN.UI {
	public class UICountView : UIBaseDataView<int>
	{
		public UITextView CountText;

		public override void InitData()
		{
			base.InitData();

			CountText?.SetValue(Data);
		}

		public override void SetData(object data)
		{
			base.SetData(data);

			// Only string data replaces the text. Other types are left to the base handling.
			if( data is string countText )
			{
				CountText?.SetValue(countText);
			}
		}
	}
}
