/*
 * Shows a negate token command: its environmental condition source, which is null for other
 * sources, and its token type.
 */
using Cards;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UINegateTokenCommandView : UIBaseDataView<NegateTokenCommand>
{
	public UIEnviromentalConditionView EnviromentalConditionView;
	public UIConditionTokenTypeView AddTokenTypeView;
	
	public override void InitData()
	{
		base.InitData();
		
		EnviromentalConditionView?.SetData(Data.Source as EnviromentalCondition);
		AddTokenTypeView?.SetData(Data.TokenType);
	}
}
