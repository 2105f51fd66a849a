using LogicEngine;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VALSAFEN.UI
{
	/// <summary>
	/// Female/male toggle pair; Any means neither toggle is on.
	/// </summary>
	public class UIGenderSelector : UIBaseElement
	{
		public Toggle FemaleToggle;
		public Toggle MaleToggle;
		public clGender Gender;
		[HideInInspector]
		public Action<clGender> OnGenderSelect;

		public override void Init()
		{
			base.Init();
			Gender = Dictionary.Gender_Obj.Any;

			// Both toggles share one handler, which reads both states after any change.
			FemaleToggle.onValueChanged.AddListener(OnGenderChangeClick);
			MaleToggle.onValueChanged.AddListener(OnGenderChangeClick);
		}

		public void SetGender(clGender gender)
		{
			// Setting the current gender again raises no event.
			if (Gender == gender)
				return;

			if (gender == Dictionary.Gender_Obj.Female)
				FemaleToggle.isOn = true;

			if (gender == Dictionary.Gender_Obj.Male)
				MaleToggle.isOn = true;

			if (gender == Dictionary.Gender_Obj.Any)
			{
				FemaleToggle.SetValue(false);
				MaleToggle.SetValue(false);
			}

			// Raises the stored Gender, which the toggle handlers set; for Any, clearing the toggles
			// sets it to Any.
			OnGenderSelect?.Invoke(Gender);
		}

		void OnGenderChangeClick(bool val)
		{
			// Checked after male, so female wins when both are on. With neither on, Gender becomes
			// Any.
			Gender = Dictionary.Gender_Obj.Any;
			if (MaleToggle.isOn)
				Gender = Dictionary.Gender_Obj.Male;
			if (FemaleToggle.isOn)
				Gender = Dictionary.Gender_Obj.Female;

			OnGenderSelect?.Invoke(Gender);
		}
	}
}
