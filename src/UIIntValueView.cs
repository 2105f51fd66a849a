/*
 * An int view whose SetValue stores the number as its data and whose InitData writes that number
 * to the text.
 */
using VALSAFEN.UI;

public class UIIntValueView : UIBaseDataView<int>
{
	[AutoReference]
	public UITextView ValueText;

	public override void SetValue(int val)
	{
		base.SetValue(val);
		SetData(val);
	}

	public override void InitData()
	{
		base.InitData();
		ValueText?.SetValue(Data);
	}
}
