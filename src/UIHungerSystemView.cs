/*
 * Shows a party's hunger system: its sustenance value, a slider over the allowed range, the
 * current hunger state and one indicator for each known state. Any change in sustenance or state
 * redraws the whole view through SetValues. The party set through SetParty is passed on to the
 * state view on each redraw.
 */
using System.Collections.Generic;
using LogicEngine;
using Newtonsoft.Json;
using VALSAFEN.UI;
using VALSAFEN;
using UnityEngine;
using UnityEngine.UI;


public class UIHungerSystemView : UIBaseDataView<HungerSystem>
{
	[AutoReference]
	public UIIntValueView SustenanceValue;
	[AutoReference]
	public UIHungerStateView CurrentHungerStateView;
	[AutoReference]
	public Slider SustenanceSlider;
	
	MovingParty _party;
	
	
	public GameObject StarvationIndicator;
	public GameObject HungryIndicator;
	public GameObject NourishmentIndicator;

	public override void InitData()
	{
		base.InitData();
		
		SetValues();
	}

	/// <summary>
	/// This only stores the party. It takes effect on the next SetValues, so it must be called
	/// before data is shown, because the state view reads the party's hunger system.
	/// </summary>
	public void SetParty(MovingParty party)
	{
		_party = party;
	}

	void SetValues()
	{
		SustenanceValue?.SetData(Data.Sustenance);
		CurrentHungerStateView?.SetData(Data.CurrentState);
		CurrentHungerStateView?.SetParty(_party);
		
		// The slider's bounds are set before its value, so the value is placed against the current
		// range and not the previous one.
		if (SustenanceSlider != null)
		{
			SustenanceSlider.minValue = Data.MinValue;
			SustenanceSlider.maxValue = Data.MaxValue;
			SustenanceSlider.SetValue(Data.Sustenance);	
		}
		
		SetIndicator();
	}

	/// <summary>
	/// Each indicator is compared by reference with one dictionary state, so at most one is
	/// visible. A state outside these three leaves all of them hidden.
	/// </summary>
	void SetIndicator()
	{
		StarvationIndicator?.SetVisible(Data.CurrentState == Dictionary.HungerStates_Obj.Starvation);
		HungryIndicator?.SetVisible(Data.CurrentState == Dictionary.HungerStates_Obj.Hunger);
		NourishmentIndicator?.SetVisible(Data.CurrentState == Dictionary.HungerStates_Obj.Nourishment);
	}
	
	
	internal override void DataEventsSubscribe()
	{
		base.DataEventsSubscribe();

		this.Data.OnSustenanceChanged += OnSustenanceChanged;
		
		this.Data.OnCurrentStateChanged += OnCurrentStateChanged;
	}

	void OnCurrentStateChanged(HungerSystem sender, HungerState oldvalue, HungerState newvalue)
	{
		SetValues();
	}
	void OnSustenanceChanged(HungerSystem sender, int oldvalue, int newvalue)
	{
		SetValues();
	}

	internal override void DataEventsUnsubscribe()
	{
		base.DataEventsUnsubscribe();
		
		this.Data.OnSustenanceChanged -= OnSustenanceChanged;
		
		this.Data.OnCurrentStateChanged -= OnCurrentStateChanged;
	}
}
