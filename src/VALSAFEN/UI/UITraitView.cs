/*
 * Shows a trait: its name, a category icon, its duration, abilities, stat changes, encounter
 * modifiers and group markers, plus a tooltip with its name and description. InitData rebuilds the
 * whole display each time, starting with the category icons hidden. Handing the view a Character
 * afterwards switches to a female name when one exists and shows the character's running timer for
 * the trait. ItemTrait data is passed on through the two-argument SetData.
 */
using LogicEngine;
using Sirenix.OdinInspector;
using UnityEngine;

namespace VALSAFEN.UI
{
	public class UITraitView : UIBaseDataView<Trait>
	{
		public UIImageView MoodIcon;
		public UIImageView DiseaseIcon;
		public UIImageView InjuryIcon;
		public UIImageView PoisonIcon;
		public UIImageView TraitIcon;
		public UIImageView PersonalTraitIcon;
		public UIImageView LastingConditionIcon;
		public UIImageView HungerIcon;
		public UIImageView StarvationIcon;
		public UIImageView ChaosBurnIcon;
		public UITextView Name;
		public UIAbilityGroup AbilityGroup;
		public UIStatIntGroup StatIntGroup;
		public UIEncounterModifierGroup EncounterModifierGroup;
		public GameObject DurationPanel;
		public UITextView Duration;

		private Character _character;

		public override void SetData(object data)
		{
			base.SetData(data);
			
			if (data is Character character)
			{
				SetCharacter(character);
			}

			if (data is ItemTrait itemTrait)
			{
				SetData(itemTrait, true);
			}
		}

		private void SetCharacter(Character character)
		{
			_character = character;
			
			if (Data != null)
			{
				// Only female characters switch name, and only when the trait defines a female
				// name tag.
				if (_character?.Gender == Dictionary.Gender_Obj.Female && Data.FemaleName_TagID != 0)
				{
					Name?.SetID(Data.GetNameTagID(_character?.Gender));
				}
			}
			// A running timer replaces the default duration shown by InitData; with no timer, the
			// default stays.
			var duration = _character.TraitSystem.FindTraitTimer(Data);
			if (duration != null)
			{
				DurationPanel?.SetVisible(duration.Duration != 0);
				Duration?.SetValue(duration.Duration);
				
			}
		}

		public override void InitData()
		{
			base.InitData();

			if (Data == null)
			{
				return;
			}
			
			if (Name != null)
			{
				// Reset so that a mood suffix from a previously shown trait does not remain.
				Name.AfterValue = string.Empty;
			}

			// Traits without a name tag fall back to their editor name.
			if (Data.GetNameTagID() != 0)
			{
				Name?.SetID(Data.GetNameTagID());
			}
			else
			{
				Name?.SetValue(Data.EditorObjectName);
			}

			// The category icons and the duration panel are hidden first, so an icon from a
			// previous trait does not remain; at most one is shown again below.
			MoodIcon?.Hide();
			DiseaseIcon?.Hide();
			InjuryIcon?.Hide();
			PoisonIcon?.Hide();
			LastingConditionIcon?.Hide();
			TraitIcon?.Hide();
			HungerIcon?.Hide();
			StarvationIcon?.Hide();
			DurationPanel?.Hide();

			// The checks are exclusive, so a trait matching several categories shows only the
			// first matching icon.
			if (Data is InjuryTrait)
			{
				InjuryIcon?.Show();
				DurationPanel?.SetVisible(Data.DefaultDuration != 0);
				Duration?.SetValue(Data.DefaultDuration);
			}
			else if (Data is DiseaseTrait)
			{
				DiseaseIcon?.Show();
				DurationPanel?.SetVisible(Data.DefaultDuration != 0);
				Duration?.SetValue(Data.DefaultDuration);
			}
			else if (Data is PoisonTrait)
			{
				PoisonIcon?.Show();
				DurationPanel?.SetVisible(Data.DefaultDuration != 0);
				Duration?.SetValue(Data.DefaultDuration);
			}
			else if (Data is MoodTrait moodTrait)
			{
				MoodIcon?.Show();
				if (Name != null)
				{
					// Mood traits append their level, converted by ToRoman, after the name. The
					// suffix is set before SetID so it is in place when the name is applied.
					Name.AfterValue = $" {moodTrait.Level.ToRoman()}";
					Name?.SetID(Data.GetNameTagID());
				}
			}

			AbilityGroup?.CreateGroup(Data.Abilities);
			// Each group is hidden when its source list is null or empty.
			AbilityGroup?.SetVisible(!Data.Abilities.IsNullOrEmpty(), false);
			StatIntGroup?.CreateGroup(Data.ChangeStat);
			StatIntGroup?.SetVisible(!Data.ChangeStat.IsNullOrEmpty(), false);
			EncounterModifierGroup?.CreateGroup(Data.Modifiers);
			EncounterModifierGroup?.SetVisible(!Data.Modifiers.IsNullOrEmpty(), false);
			LastingConditionIcon?.SetVisible(GameData.Conditions.Contains(Data), false);
			PersonalTraitIcon?.SetVisible(Data.Groups.Contains(GameData.TraitGroups_Obj.PersonalTrait), false);
			ChaosBurnIcon?.SetVisible(Data.Groups.Contains(GameData.TraitGroups_Obj.ChaosBurn), false);
			
			// Hunger and starvation are recognized by identity with the traits of the dictionary's
			// hunger states.
			if (Data == Dictionary.HungerStates_Obj.Hunger.Trait)
			{
				HungerIcon?.Show();
			}
			else if (Data == Dictionary.HungerStates_Obj.Starvation.Trait)
			{
				StarvationIcon?.Show();
			}
		}

		public override void OnTooltipShow(UIBaseTooltipTarget t)
		{
			base.OnTooltipShow(t);

			if (Data == null)
			{
				return;
			}
		
			Tooltip.SetData(new TextTooltip
			{
				HeaderID = Data.Name_TagID,
				DescriptionID = Data.Description_TagID
			});
		}

		/// <summary>
		/// Shows the given duration, even zero, unlike the trait paths that hide a zero default.
		/// </summary>
		public void SetDuration(int duration)
		{
			DurationPanel?.Show();
			Duration?.SetValue(duration);
		}
	}
}
