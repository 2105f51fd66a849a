/*
 * Shows an encounter modifier in one of two ways. When it has a description tag, it shows a
 * localized description with placeholders filled from the modifier and its first ability;
 * otherwise it shows a group of its abilities.
 */
using LogicEngine;
using System;
using System.Collections.Generic;

namespace VALSAFEN.UI
{
	public class UIEncounterModifierView : UIBaseDataView<EncounterModifier>
	{
		public UITextView Description;
		public UIAbilityGroup AbilityGroup;

		private Dictionary<string, Func<string>> VariablesByName = new Dictionary<string, Func<string>>();
		public override void InitData()
		{
			base.InitData();

			// Rebuilt on each InitData, and the lambdas read Data when evaluated; rounds and days
			// always resolve to empty strings.
			VariablesByName = new Dictionary<string, Func<string>>
			{
				{"modifier", () => Data.Value.ToString()},
				{"rounds", () => ""},
				{"days", () => ""},
			};

			if(!Data.Abilities.IsNullOrEmpty())
			{
				// Ability placeholders read only the first ability, and a null first entry yields
				// 0.
				VariablesByName.Add("chance", () => (Data.Abilities[0]?.Chance ?? 0) + "");
				VariablesByName.Add("power", () => (Data.Abilities[0]?.Power ?? 0) + "");
				VariablesByName.Add("power_max", () => (Data.Abilities[0]?.MaxPower ?? 0) + "");
				VariablesByName.Add("power_1", () => (Data.Abilities[0]?.Power ?? 0) + "");
				VariablesByName.Add("power_2", () => (Data.Abilities[0]?.MaxPower ?? 0) + "");
			}

			if ( Data.Tag_TagID == 0) {
				Description?.Hide();
				AbilityGroup?.CreateGroup(Data.Abilities);
				return;
			}
		
			Description?.Show();
			Description?.SetID(Data.Tag_TagID, VariablesByName);
		}
	}
}
