/*
 * Shows a single float value as text in its text view.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIStorageView : UIBaseDataView<float>
	{
		public UITextView TextView;

		public override void InitData()
		{
			base.InitData();
			
			TextView?.SetValue(Data);
		}
	}
}
