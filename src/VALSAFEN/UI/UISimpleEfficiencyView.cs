/*
 * Shows an efficiency percentage as one of five levels, with an icon and a label tag. Both helpers
 * use the same bands: 20 and below, 21–59, 60–90, 91–100, and above 100. Any change to the bands
 * must be made in both helpers.
 */
using LogicEngine;

namespace VALSAFEN.UI {
	public class UISimpleEfficiencyView : UIBaseDataView<int>
	{
		public UIImageView	Icon					;
		public UITextView	EfficiencyLevelText		;

		public override void InitData()
		{
			base.InitData();

			Icon?.SetID(GetEfficiencyLevel(Data));
			// The label is set by tag name, while the icon uses the numeric level.
			EfficiencyLevelText?.SetTag(GetEfficiencyLevelTag(Data));
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			Tooltip.SetData(new TextTooltip()
			{
				HeaderID = TagValues.Tags[GetEfficiencyLevelTag(Data)]
			});
		}

		/// <summary>
		/// Example: a value of 75 falls in the 60–90 band and gives the "Lowered" tag. A value of
		/// 100 gives "Normal".
		/// </summary>
		string GetEfficiencyLevelTag(int val)
		{
			if(val <= 20)
				return "CharacterSheet_CharacterEfficiency_VeryLow";
			else if(val > 20 && val <= 59)
				return "CharacterSheet_CharacterEfficiency_Low";
			else if(val > 59 && val <= 90)
				return "CharacterSheet_CharacterEfficiency_Lowered";
			else if(val > 90 && val <= 100)
				return "CharacterSheet_CharacterEfficiency_Normal";
			else if(val > 100)
				return "CharacterSheet_CharacterEfficiency_VeryHigh";

			return "CharacterSheet_CharacterEfficiency_Normal";
		}

		/// <summary>
		/// These levels 1 to 5 are used as icon IDs. For example, 75 gives 3 and 101 gives 5.
		/// </summary>
		int GetEfficiencyLevel(int val)
		{
			if(val <= 20)
				return 1;
			else if(val > 20 && val <= 59)
				return 2;
			else if(val > 59 && val <= 90)
				return 3;
			else if(val > 90 && val <= 100)
				return 4;
			else if(val > 100)
				return 5;

			return 0;
		}
	}
}
