/*
 * Shows one mood range for a character: its icon, name, value bounds and inspiration change, and
 * whether the character's current mood falls inside it. The view is tied to a range by MoodIndex.
 * Handing it a Character looks up the range with that index in the dictionary and displays it.
 * Negative ranges also list the character's negative-mood trait. A tooltip copies both the range
 * and the character into the tooltip's own mood range view.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UIMoodRangeView : UIBaseDataView<MoodRange>
	{
		public UITextView Name;
		public int MoodIndex;
		public UICharacterView CharacterView;
		public GameObject CurrentMoodValuePanel;
		public UITextView CurrentMoodValue;
		public UITextView MoodRangeValues;
		public UIImageView Icon;
		public UIIntValueView InspirationChange;
		public UITraitsGroup TraitsGroup;

		private Character _character;

		public override void SetData(object data)
		{
			if (data is Character character)
			{
				SetCharacter(character);
			}

			base.SetData(data);
		}

		public void SetCharacter(Character character)
		{
			_character = character;
			var moodRange = Dictionary.MoodRanges.Find(range => range.Index == MoodIndex);
			
			SetData(moodRange, true);
			
			var value = _character.GetStatValue(GameData.Stats_Obj.Mood);
			// Bounds are inclusive, so a mood of 5 selects a range of 5 to 10.
			var select = value >= moodRange.Min && value <= moodRange.Max;
			CurrentMoodValuePanel?.SetVisible(select);
			CurrentMoodValue?.SetValue(value);
			InspirationChange?.SetData(moodRange.InspirationPower, true);

			if (MoodIndex < 0) //Negative mood
			{
				TraitsGroup?.CreateGroup(new List<Trait> { _character.NegativeMood });
			}
		}
		
		public override void InitData()
		{
			base.InitData();

			Icon?.SetID(Data.Index);
			
			var min = Mathf.Min(Data.Min, Data.Max);
			var max = Mathf.Max(Data.Min, Data.Max);
			
			// Ranges with both bounds negative list the bound nearer zero first. For example, Min
			// -10 and Max -3 first give min -10 and max -3; the swap then shows "( -3 ... -10 )".
			if (Data.Min < 0 && Data.Max < 0)
			{
				min = Mathf.Max(Data.Min, Data.Max);
				max = Mathf.Min(Data.Min, Data.Max);
			}
			MoodRangeValues?.SetValue($"( {min} ... {max} )");
			
			// Synced from the data so a later SetCharacter looks up this same range.
			MoodIndex = Data.Index;
			InspirationChange?.SetData(Data.InspirationPower, true);
			Name?.SetID(Data.Tag_TagID);
		}
		
		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			if (Data == null)
			{
				return;
			}

			var tooltipView = UITooltipController.instance?.Content?.GetComponentInChildren<UIMoodRangeView>();
			if (tooltipView != null)
			{
				// The range is set before the character because SetCharacter reads the range to
				// mark the current mood.
				tooltipView.SetData(Data, true);
				tooltipView.SetCharacter(_character);
			}
		}
	}
}
