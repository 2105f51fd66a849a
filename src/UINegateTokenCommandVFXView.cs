/*
 * Shows a negate token command effect: the environmental condition that caused it and the token
 * type. It registers a delay for the command with DelayController in InitData and removes that
 * delay in Destroy, so the two calls stay paired for each view.
 */
using Cards;
using DG.DeExtensions;
using DG.Tweening;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UINegateTokenCommandVFXView : UIBaseDataView<NegateTokenCommand>
{
	public UIEnviromentalConditionView EnviromentalConditionView;
	public UIConditionTokenTypeView AddTokenTypeView;
	
	public override void InitData()
	{
		base.InitData();
		
		// A source that is not an EnviromentalCondition gives the condition view null.
		EnviromentalConditionView?.SetData(Data.Source as EnviromentalCondition);
		AddTokenTypeView?.SetData(Data.TokenType);
		
		
		DelayController.instance.AddDelay(Data, this);
	}

	public override void Destroy()
	{
		base.Destroy();
		DelayController.instance.RemoveDelay(Data, this);
	}
}
