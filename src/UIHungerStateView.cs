/*
 * Shows one hunger state: its name, icon, sustenance range and trait. Once SetParty is called, it
 * also marks whether the party's current sustenance falls in that range. A tooltip copy of this
 * view gets the same state and party.
 */
using LogicEngine;
using System.Collections.Generic;
using UnityEngine;
using VALSAFEN.UI;

using VALSAFEN;

public class UIHungerStateView : UIBaseDataView<HungerState>
{
	public UITextView Name;
	public UITextView Range;
	public UIImageView Icon;
	public UITraitsGroup TraitsGroup;
	
	public GameObject CurrentHungerStateValuePanel;
	public UIIntValueView CurrentHungerValue;
	
	MovingParty _party;
	

	public override void InitData()
	{
		base.InitData();
		
		if (Data == null)
			return;
		
		Name?.SetID(Data.Name_TagID);
		Icon?.SetID(Data.Index);
		

		int rangeStart = Mathf.Min(Data.Min, Data.Max);
		int rangeEnd = Mathf.Max(Data.Min, Data.Max);
		
		// When both bounds are negative, the range is written from the bound nearest zero. Min -10
		// and Max -1 give "( -1 ... -10 )", while Min 5 and Max 2 give "( 2 ... 5 )".
		if (Data.Min < 0 && Data.Max < 0)
		{
			rangeStart = Mathf.Max(Data.Min, Data.Max);
			rangeEnd = Mathf.Min(Data.Min, Data.Max);
		}
		
		
		Range?.SetValue($"( {rangeStart} ... {rangeEnd} )");
		TraitsGroup?.CreateGroup(new List<Trait>(){Data.Trait});
		
	}

	/// <summary>
	/// The party must not be null, because its hunger system is read before the Data check.
	/// </summary>
	public void SetParty(MovingParty party)
	{
		_party = party;

		int currentSustenance = _party.HungerSystem.Sustenance;
		
		if (Data == null)
			return;
		
		// The bounds are inclusive. With Min 0 and Max 20, a sustenance of 20 shows the panel and
		// 21 hides it.
		var currentState = Data.Min <= currentSustenance && !(Data.Max < currentSustenance );

		CurrentHungerStateValuePanel?.SetVisible(currentState);
		CurrentHungerValue?.SetData(currentSustenance);
		
	}

	public override void OnTooltipShow(UIBaseTooltipTarget t)
	{
		base.OnTooltipShow(t);
		if (Data == null)
			return;
		
		// The view found inside the tooltip content is given this view's state and party, so its
		// range highlight matches this one.
		var current = UITooltipController.instance?.Content?.GetComponentInChildren<UIHungerStateView>();
		
		if (current != null)
		{
			current.SetData(Data);
			current.SetParty(_party);	
		}
	}
}
