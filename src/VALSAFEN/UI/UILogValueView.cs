/*
 * Shows an integer log value as text, an image and a slider, or hides all three when it is zero.
 */
namespace VALSAFEN.UI {
	public class UILogValueView : UIBaseDataView<int>
	{
		public UITextView			ValueTextView;
		public UIImageView			ValueImageView;
		public UISliderController	SliderController;

		public override void InitData()
		{
			base.InitData();

			// Zero means no value, so all three parts are hidden rather than showing 0.
			if(Data != 0)
			{
				ValueTextView?.Show();
				ValueImageView?.Show();
				SliderController?.Show();

				ValueTextView?.SetValue(Data);
				// The value itself is used as the image ID. For example, 3 selects image ID 3.
				ValueImageView?.SetID(Data);
				SliderController?.SetValue(Data, true);
			}
			else
			{
				ValueTextView?.Hide();
				ValueImageView?.Hide();
				SliderController?.Hide();
			}
		}
	}
}
